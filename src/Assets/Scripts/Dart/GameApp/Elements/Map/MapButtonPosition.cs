/*
 * Decodes the spot positions from the map data into map coordinates once, when constructed, and
 * answers lookups on them. The constructor reads DataManager.SpotInfo, sizes the array from its
 * position list, and decodes each spot's viewport values through MapInfo. Lookups by position
 * order, navigation index or spot type then index into these arrays. ApproximateSearch
 * binary-searches the decoded y values, so the positions must be in ascending y.
 */
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Dart.GameApp
{
    public class MapButtonPosition
    {
        public Vector2 this[int i]
        {
            get { return mMapButtonPositions[i]; }
        }

        public int Count
        {
            get { return mMapButtonPositions.Length; }
        }

        /// <summary>
        /// 위치 기준
        /// </summary>
        private readonly MapInfo mMapInfo;
        /// <summary>
        /// 월드좌표계로 변환한 결과물
        /// </summary>
        private readonly Vector2[] mMapButtonPositions;
        /// <summary>
        /// 맵정보
        /// </summary>
        private readonly SpotInfo mSpotInfo;

        public MapButtonPosition(MapInfo mapInfo)
        {
            mMapInfo = mapInfo;
            mSpotInfo = DataManager.SpotInfo;
            // LINQ's Count() gives the length whether mPositions is an array or a list.
            mMapButtonPositions = new Vector2[mSpotInfo.mPositions.Count()];
            FillMapButtonPosition();
        }

        private void FillMapButtonPosition()
        {
            int count = mMapButtonPositions.Length;
            for (int i = 0; i < count; i++)
            {
                Spot spot = mSpotInfo.mPositions[i];
                // Per MapInfo, y is scaled by the panel width, not its height. For example, with
                // width 720 and 30 tiles (height 21600), viewport (0.5, 2) decodes to x = 0 and y
                // = 1440 - 10800 = -9360.
                mMapButtonPositions[i] = mMapInfo.DecodingFromWorldMapViewPort(spot.mMapPortX, spot.mMapPortY);
            }
        }

        /// <summary>
        /// 월드좌표계로 변환된 스테이지 위치를 전달한다.
        /// </summary>
        /// <param name="positionOrder">변환할 스테이지 순번</param>
        public Vector2 GetButtonPosition(int positionOrder)
        {
            return mMapButtonPositions[positionOrder];
        }

        /// <summary>
        /// 네비게이션의 인덱스 순번으로 위치를 전달한다.
        /// </summary>
        public Vector2 GetButtonPositionByNavigationIndex(int navigationIndex)
        {
            // A navigation spot maps to a decoded position through its mPositionOrder.
            int posOrder = mSpotInfo.mNavigations[navigationIndex].mPositionOrder;
            return mMapButtonPositions[posOrder];
        }

        /// <summary>
        /// 위치의 순번으로 SpotInfo를 전달한다.
        /// </summary>
        /// <param name="positionOrder">타입의 스테이지 번호</param>
        public Spot GetButtonInfoByPosition(int positionOrder)
        {
            return mSpotInfo.mPositions[positionOrder];
        }

        /// <summary>
        /// 네비게이션의 순번으로 SpotInfo를 전달한다.
        /// </summary>
        /// <param name="navigationOrder">네비게이션 순번</param>
        public Spot GetButtonInfoByNavigation(int navigationOrder)
        {
            return mSpotInfo.mNavigations[navigationOrder];
        }

        /// <summary>
        /// 순수한 스테이지 정보.
        /// </summary>
        public Spot GetButtonInfoByType(ESpotType type, int number)
        {
            switch (type)
            {
                case ESpotType.Stage: return mSpotInfo.mStages[number];
                // Any type other than Stage reads the gate-lock table.
                default: return mSpotInfo.mGateLock[number];
            }
        }

        /// <summary>
        /// 근사치 값으로 y값을 검색한다.
        /// </summary>
        /// <param name="value">검색할 y값</param>
        /// <returns>근사치 검색 순번</returns>
        public int ApproximateSearch(float value)
        {
            // An exact match returns its index. Otherwise the last midpoint probed is returned,
            // which is next to the value but not always the nearer one: for ys [0, 100, 200], both
            // 120 and 150 return 2. An empty array returns 0.
            int min = 0;
            int max = mMapButtonPositions.Length - 1;
            int approach = 0;
            while (min <= max)
            {
                approach = min + ((max - min) / 2);
                if (value < mMapButtonPositions[approach].y)
                {
                    max = approach - 1;
                }
                else if (mMapButtonPositions[approach].y < value)
                {
                    min = approach + 1;
                }
                else
                {
                    return approach;
                }
            }
            return approach;
        }
    }
}
