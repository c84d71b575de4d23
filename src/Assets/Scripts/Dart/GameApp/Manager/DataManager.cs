/*
 * Loads four data assets from Resources at startup and exposes them through static properties.
 * InitDataManager constructs the single instance, whose constructor stores itself in sInstance and
 * then loads StageInfo, StageBgInfo, SpotInfo and ZalronixTeamInfo. Every property reads through
 * sInstance, so InitDataManager must run before any property is used.
 */
using UnityEngine;


namespace Dart
{
    namespace GameApp
    {
        public class DataManager
        {
            private static DataManager sInstance;

            private SpotInfo mSpotInfo;
            private StageInfo mStageInfo;
            private StageBgInfo mStageBg;
            private ZalronixTeamInfo mZalronixTeamInfo;

            private DataManager()
            {
                // Set before loading so the static properties point at this instance. Calling
                // InitDataManager again replaces the instance and reloads every asset.
                sInstance = this;

                InitStageInfo();
                InitStageBoundary();
                InitSpotInfo();
                InitZalronixTeamInfo();
            }

            private void InitStageInfo()
            {
                string path = Prefab.CombinePath(new string[] { "GameData", "StageInfo" });
                // Resources.Load returns null when no asset of this type exists at the path, which
                // leaves the matching property null.
                mStageInfo = Resources.Load<StageInfo>(path);
            }

            private void InitStageBoundary()
            {
                string path = Prefab.CombinePath(new string[] { "GameData", "StageBgInfo" });
                mStageBg = Resources.Load<StageBgInfo>(path);
            }

            private void InitSpotInfo()
            {
                string path = Prefab.CombinePath(new string[] { "GameData", "SpotInfo" });
                mSpotInfo = Resources.Load<SpotInfo>(path);
            }

            private void InitZalronixTeamInfo()
            {
                string path = Prefab.CombinePath(new string[] { "GameData", "ZalronixTeamInfo" });
                mZalronixTeamInfo = Resources.Load<ZalronixTeamInfo>(path);
            }

            public static StageInfo StageInfo
            {
                get
                {
                    // Throws NullReferenceException if InitDataManager has not been called yet.
                    return sInstance.mStageInfo;
                }
            }

            public static StageBgInfo StageBgInfo
            {
                get
                {
                    return sInstance.mStageBg;
                }
            }

            public static SpotInfo SpotInfo
            {
                get
                {
                    return sInstance.mSpotInfo;
                }
            }

            public static ZalronixTeamInfo ZalronixTeamInfo
            {
                get
                {
                    return sInstance.mZalronixTeamInfo;
                }
            }

            public static void InitDataManager()
            {
                new DataManager();
            }

        
        }
    }
}
