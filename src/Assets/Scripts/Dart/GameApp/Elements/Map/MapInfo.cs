using Dart.Utility;
using UnityEngine;

namespace Dart.GameApp
{
    public class MapInfo
    {
        /// <summary>
        /// 세로 이미지 텍스쳐 갯수
        /// </summary>
        public const int cMapTextureCount = 30;

        /// <summary>
        /// ScrollRect 크기 ( 9x16 비율의 World Window창의 크기 )
        /// </summary>
        public readonly Vector2 mScrollRectSize;
        /// <summary>
        /// ScrollPanel 크기 = MapTextureWidth x MapTextureHeight x cMapTextureCount
        /// </summary>
        public readonly Vector2 mScrollPanelSize;
        /// <summary>
        /// ScrollPanel 포지션 값
        /// </summary>
        public readonly Vector2 mScrollPanelPosition;

        /// <summary>
        /// 맵 이미지 한개의 너비
        /// </summary>
        public readonly float mMapTextureWidth;
        /// <summary>
        /// 맵 이미지 한개의 높이
        /// </summary>
        public readonly float mMapTextureHeight;

        /// <summary>
        /// Map textures are square and as wide as the device's world width. With a 9x16 world
        /// window, the panel is 9 x 270 and its y position is 135 - 8 = 127.
        /// </summary>
        public MapInfo()
        {
            mScrollRectSize = new Vector2(Helper.mDeviceWorldWidth, Helper.mDeviceWorldHeight);
            mMapTextureWidth = Helper.mDeviceWorldWidth;
            mMapTextureHeight = mMapTextureWidth;
            float mapPanelHeight = mMapTextureHeight * cMapTextureCount;
            mScrollPanelSize = new Vector2(mMapTextureWidth, mapPanelHeight);
            mScrollPanelPosition = new Vector2(0f, (mapPanelHeight / 2) - (Helper.mDeviceWorldHeight / 2));
        }

        /// <summary>
        /// 월드맵에서 사용하기 위한 포지션 값을 인코딩한다.
        /// </summary>
        /// <param name="pos">screen좌표계의 포지션</param>
        public Vector2 EncodingToWorldMapViewPort(Vector2 pos)
        {
            // The encoded unit is one texture width. x runs 0..1 across the panel and y runs
            // 0..30, one unit per texture.
            float unit = mScrollPanelSize.x;
            float countX = (pos.x + (unit / 2)) / unit;
            // Example: width 9, panel height 270. A screen y of 0 gives (0 + 135) / 9 = 15.
            float countY = (pos.y + (mScrollPanelSize.y / 2)) / unit;
            return new Vector2(countX, countY);
        }

        /// <summary>
        /// 인코딩된 포지션을 디코딩하여 반환한다.
        /// </summary>
        public Vector2 DecodingFromWorldMapViewPort(Vector2 pos)
        {
            // This is the inverse of EncodingToWorldMapViewPort. The y value is also scaled by the
            // panel width, not its height, to match the encoding.
            float x = (pos.x * mScrollPanelSize.x) - (mScrollPanelSize.x / 2);
            float y = (pos.y * mScrollPanelSize.x) - (mScrollPanelSize.y / 2);
            return new Vector2(x, y);
        }

        public Vector3 DecodingFromWorldMapViewPort(float x, float y, float z)
        {
            float sx = (x * mScrollPanelSize.x) - (mScrollPanelSize.x / 2);
            float sy = (y * mScrollPanelSize.x) - (mScrollPanelSize.y / 2);
            float sz = z;
            return new Vector3(sx, sy, sz);
        }

        public Vector2 DecodingFromWorldMapViewPort(float x, float y)
        {
            float sx = (x * mScrollPanelSize.x) - (mScrollPanelSize.x / 2);
            float sy = (y * mScrollPanelSize.x) - (mScrollPanelSize.y / 2);
            return new Vector2(sx, sy);
        }
    }
}
