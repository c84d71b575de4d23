using System;

namespace Dart.GameApp
{
    // 한 판의 기록(점수, 스테이지), 기록이 없으면 mScore 가 null
    [Serializable]
    public class History
    {
        /// <summary>
        /// Score and stage are kept as strings, and callers parse mStage themselves.
        /// </summary>
        public string mScore;
        public string mStage;

        public History( string score, string stage )
        {
            mScore = score;
            mStage = stage;
        }
    }
}
