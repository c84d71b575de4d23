/*
 * A record popup. Before each appearance it shows the all-time and today's high scores from
 * PlayerInfo, using ": --" when a score is null. It then writes recent histories, sorted by stage
 * number in descending order, into the mLately3Scores labels.
 */
using UnityEngine;
using Dart.Utility;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


namespace Dart.GameApp
{
    public class PpRecord : PopupPage
    {
        [SerializeField]
        private Text mBestHighScore;

        [SerializeField]
        private Text mTodayHighScore;

        [SerializeField]
        private Text[] mLately3Scores;

        const string cDefaultScore = ": --";
        

        protected override void Awake()
        {
            base.Awake();
        }


        protected override void BeforeAppear()
        {
            base.BeforeAppear();

            History bestHistory = PlayerInfo.Instance.GetTotalHighHistory();
            History todayHistory = PlayerInfo.Instance.GetTodayHighHistory();
            Histories latelyHistories = PlayerInfo.Instance.GetLatelyHistories();

            // Stage strings are parsed as integers for sorting, so stages "9" and "10" come out as
            // 10 then 9. A non-numeric stage makes int.Parse throw.
            List<History> sortedHistories = latelyHistories.mHistories.OrderByDescending(x => int.Parse(x.mStage)).ToList<History>();


            if (bestHistory.mScore == null)
            {
                mBestHighScore.text = cDefaultScore;
            }
            else
            {
                mBestHighScore.text = ": " + bestHistory.mScore;
            }

            if (todayHistory.mScore == null)
            {
                mTodayHighScore.text = cDefaultScore;
            }
            else
            {
                mTodayHighScore.text = ": " + todayHistory.mScore;
            }

            // One label is written per sorted history; labels past the history count keep their
            // previous text.
            for (int i = 0; i < sortedHistories.Count; ++i)
            {
                mLately3Scores[i].text = ": " + sortedHistories[i].mScore;
            }
        }
    }

}
