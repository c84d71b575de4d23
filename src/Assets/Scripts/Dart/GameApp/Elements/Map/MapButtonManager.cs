using System.Collections.Generic;

namespace Dart.GameApp
{
    /// <summary>
    /// Holds the map panel, the position table and the buttons on screen. The showing list starts
    /// with room for 32 buttons, and four change animators are kept.
    /// </summary>
    public class MapButtonManager
    {
        /// <summary>
        /// 맵 패널
        /// </summary>
        private readonly MapPanel mMapPanel;
        /// <summary>
        /// 맵 패널 위치 (Screen, World)
        /// </summary>
        private readonly MapInfo mMapInfo;
        /// <summary>
        /// 버튼 포지션
        /// </summary>
        private readonly MapButtonPosition mButtonPosition;

        /// <summary>
        /// 화면에 보여지고 있는 버튼 리스트
        /// </summary>
        private readonly List<BaseMapButton> mShowingList = new List<BaseMapButton>(32);
        /// <summary>
        /// 버튼의 변형 재생기
        /// </summary>
        private readonly ButtonChangeAnimation[] mButtonChangeAnimations = new ButtonChangeAnimation[4];

        /// <summary>
        /// 직전 스크롤 포지션 (다음 스크롤 포지션과의 차이를 구하기 위함)
        /// </summary>
        private float mBeforeScrollPosition;
    }
}
