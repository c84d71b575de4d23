using System.Collections.Generic;

namespace Dart.GameApp
{
    public class MapTextureManager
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
        /// 맵 텍스쳐 리스트
        /// </summary>
        private readonly List<MapTextureFrame> mMapTextureFrames = new List<MapTextureFrame>(3);
    }
}
