using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    /// <summary>
    /// The map screen root. mScrollBlock is used while stage info is shown, and the vehicle is
    /// offset 84 units on x by default.
    /// </summary>
    public class MapPanel : MonoBehaviour
    {
        /// <summary>
        /// 맵 정보
        /// </summary>
        private MapInfo mMapInfo;
        /// <summary>
        /// 센터
        /// </summary>
        private float mCenterPositionY;
        /// <summary>
        /// 스크롤렉트
        /// </summary>
        private ScrollRect mScrollRect;
        /// <summary>
        /// 텍스쳐 매니저
        /// </summary>
        private MapTextureManager mTextureManager;

        /// <summary>
        /// 버튼 매니저
        /// </summary>
        private MapButtonManager mButtonManager;

        /// <summary>
        /// 탈것
        /// </summary>
        public Vehicle mVehicle;
        /// <summary>
        /// 스크롤 블럭 (스테이지 정보를 보여줄 경우 사용)
        /// </summary>
        public GameObject mScrollBlock;
        /// <summary>
        /// 탈것 기본 마진
        /// </summary>
        private Vector2 mVehicleMargin = new Vector2(84f, 0f);
    }
}
