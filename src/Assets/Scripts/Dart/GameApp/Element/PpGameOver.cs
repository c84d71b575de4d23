/*
 * The result popup at the end of a stage. Ready stores the score, coin, experience, per-hero
 * growth flags and survival count. BeforeAppear fills the egg boxes from the chosen actors and
 * sets texts by victory or defeat. On defeat it shows and clears the temporary coin, refreshes the
 * page and closes the stars. AfterAppear plays the star and growth effects only on victory. Retry
 * starts a new game while hearts remain; any other button hides the popup, and AfterHide maps the
 * hide message to destroying the game.
 */
using Dart.Utility;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpGameOver : PopupPage
    {
        #region Inspector Variable
        // Common
        public Text mPopupTitle;
        public Text mCoin;
        public Text mScore;
        public Text mPoint;

        public EggBox[] mEggBoxes;
        public SubRankingArea mRankingArea;
        public PopStarShow mPopStarShow;
        #endregion
        #region Member Variable

        public Text mButtonNextAction;
        public Text mButtonRetryAction;

        private bool[] mGrowUpHeroes;
        private int mSurvivalCount;
        #endregion

        public void Ready(int score, int gainCoin, int exp, bool[] growUpHeroes, int survivalCount)
        {
            mScore.text = score + string.Empty;
            mCoin.text = gainCoin + string.Empty;
            mPoint.text = exp + string.Empty;
            mGrowUpHeroes = growUpHeroes;
            mSurvivalCount = survivalCount;
        }

        protected override void BeforeAppear()
        {
            base.BeforeAppear();

            EActorType[] actor = PlayerInfo.Instance.GetChoicedActors();
            for (int i = 0; i < mEggBoxes.Length; i++)
            {
                // mGrowUpHeroes needs one entry per egg box, so Ready must run before the popup
                // appears.
                mEggBoxes[i].Ready(actor[i], mGrowUpHeroes[i]);
            }

            // Start Set
            if (GameStatus.IsVictory())
            {
                mPopupTitle.text = "스테이지 성공";
                mButtonNextAction.text = "다음 스테이지";
                mPopStarShow.ClearStars();
            }
            else
            {
                mPopupTitle.text = "게임 결과";
                // The coin from Ready is replaced by the temporary coin, which is read before
                // RemoveTemporaryCoin so the number shown is the amount removed.
                mCoin.text = GameStatus.GetTemporaryCoin() + string.Empty;
                GameStatus.RemoveTemporaryCoin();
                AppLogic.Instance.RefreshPage();
                mPopStarShow.CloseStars();
            }

            mRankingArea.OnShow();
        }

        protected override void AfterAppear()
        {
            if (GameStatus.IsVictory())
            {
                mPopStarShow.ShowStarAndEffect(mSurvivalCount);
                for (int i = 0; i < mEggBoxes.Length; i++)
                {
                    mEggBoxes[i].ShowEffects(mGrowUpHeroes[i], i);
                }
            }
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);
            Debug.Log("PpGameOver - msg: " + message);
            switch (message)
            {
                case cPreviouseKey:
                case cExit:
                    AppLogic.Instance.DestroyGame(false);
                    break;
                case "ButtonNextAction":
                    AppLogic.Instance.DestroyGame(false);
                    break;
                // A stage restart message takes no action here.
                case "ButtonRestartStage":
                    break;
            }
        }

        /// <summary>
        /// Shows a toast and then waits 1.5 seconds; nothing follows the wait.
        /// </summary>
        IEnumerator CoGoLobby()
        {
            ObjectPool.Instance.ShowToast("하트가 부족합니다.");
            yield return new WaitForSeconds(1.5f);
        }

        protected override void OnClick(Button button)
        {
            // 재도전
            if (button.name.Equals("ButtonRetry"))
            {
                // 하트 갯수가 있다면
                if (0 < AppLogic.Instance.GetHeartCount())
                {
                    // The steps run in this order: hide with the button name, destroy the current
                    // game, spend a heart, start a new game. "ButtonRetry" matches no case in
                    // AfterHide.
                    OnHide(button.name);
                    AppLogic.Instance.DestroyGame(false);
                    AppLogic.Instance.DecreaseHeart();
                    AppLogic.Instance.StartNewGame();
                }
                else
                {
                    StartCoroutine(CoGoLobby());
                }
            }
            else
            {
                OnHide(button.name);
            }
        }
    }
}
