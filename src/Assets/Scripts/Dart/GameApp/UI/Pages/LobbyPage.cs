/*
 * Drives the lobby screen. The constructor wires every enabled button under the lobby UI root to
 * one name-based dispatcher, HandleButton, and binds the heart-ad button to a command that shows a
 * reward ad. OnShow activates the root, shows the banner ad and fills the hero slots, record text
 * and currency counts from PlayerInfo and AppLogic. OnRefresh redraws counts and heroes and
 * forwards to LobbyUi. The chosen actors are held in mChoicedActors, which the hero-info and swap
 * buttons read and write, so OnShow or OnRefresh must run before those buttons are pressed. A
 * confirm popup answers through ReceiveMessage, matched by a private token object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Dart.GameApp
{
    public class LobbyPage : IPage, IConfirmPopupListener
    {
        /// <summary>
        /// Replaced in the constructor by the enabled buttons only; HandleButton and UpdateNumbers
        /// look buttons up here by GameObject name.
        /// </summary>
        private readonly List<Button> mChildButtons = new List<Button>();

        private Transform mButtonTransform;
        /// <summary>
        /// One slot per hero face image, filled in step with mHeroNames by UpdateEggs; its three
        /// slots cap how many chosen actors can be drawn.
        /// </summary>
        private Transform[] mActorTransforms = new Transform[3];
        /// <summary>
        /// Null until UpdateEggs first runs; the hero-info and swap buttons index it directly.
        /// </summary>
        private EActorType[] mChoicedActors;

        /// <summary>
        /// Every subscription in this list is disposed and the list emptied in OnDestroy.
        /// </summary>
        private List<IDisposable> mTimerCoroutineDisables = new List<IDisposable>();

        private Text mDimonText;
        private Text mCoinText;
        private Text mHeartText;
        private readonly LobbyUi mLobbyUi;

        /// <summary>
        /// Record label format: {0} takes the score and {1} the stage, or "--" for both when no
        /// stage has been reached.
        /// </summary>
        private string mRecordFormat = "최고 점수: {0}\n마지막 스테이지: {1}";

        private string[] mHeroNames = new string[] { "ImageHeroFace1", "ImageHeroFace2", "ImageHeroFace3" };

        /// <summary>
        /// Identity token handed to the heart-shortage confirm popup; ReceiveMessage compares by
        /// reference, so only that popup's reply opens the store.
        /// </summary>
        private readonly object mHeartWaringPopup = new object();

        public LobbyPage()
        {
            AppLogic.Instance.AddRefreshPage(this);

            mLobbyUi = AppLogic.Instance.GetLobbyUiTransform().GetComponentInChildren<LobbyUi>();
            // Collects every Button under the lobby root, then keeps only those whose component is
            // enabled, so disabled buttons get no click handler.
            mChildButtons = AppLogic.Instance.GetLobbyUiTransform().GetComponentsInChildren<Button>().ToList();
            mChildButtons = mChildButtons.Where(button => button.enabled).ToList();

            for (int i = 0; i < mChildButtons.Count; i++)
            {
                var button = mChildButtons[i];
                // TakeUntilDestroy ends the subscription when the button's GameObject is
                // destroyed. The local copy made inside the loop gives each lambda its own button.
                button.onClick.AsObservable().TakeUntilDestroy(button).Subscribe(_ =>
                {
                    HandleButton(button);
                });
            }

            // The lobby must contain an enabled button with this name, or indexing the empty list
            // throws.
            var heartBtn = mChildButtons.Where(button => button.name.Equals("ButtonHeartAds")).ToList()[0];

            // While the command runs, BindTo keeps the button non-interactable; returning a
            // 3-second timer means a second ad request can start only 3 seconds after the first
            // click.
            var asyncCommand = new AsyncReactiveCommand();
            asyncCommand.Subscribe(_ =>
            {
                GoogleAdmobImpl.Instance.ShowRewardAd(AdRewardType.Heart);
                return Observable.Timer(TimeSpan.FromSeconds(3)).AsUnitObservable();
            });

            asyncCommand.BindTo(heartBtn);
        }

        public void OnShow()
        {
            GoogleAdmobImpl.Instance.ShowBannerAd();

            Dart.Utility.Miscellaneous.SetActive(AppLogic.Instance.GetLobbyUiTransform(), true);
            mLobbyUi.OnShow();
            // Registers again for refresh callbacks, pairing with the removal in OnHide.
            AppLogic.Instance.AddRefreshPage(this);

            UpdateEggs();
            UpdateHistories();
            UpdateNumbers();

            // OnRefresh repeats the count and hero updates, then lets LobbyUi redraw its own
            // labels and start its heart countdown.
            OnRefresh();
        }

        public void OnHide(string message)
        {
            // Hides the banner, tells LobbyUi first so it can clear its countdown flag, drops the
            // refresh registration and finally deactivates the root.
            GoogleAdmobImpl.Instance.HideBannerAd();

            mLobbyUi.OnHide();
            AppLogic.Instance.RemoveRefreshPage(this);
            Dart.Utility.Miscellaneous.SetActive(AppLogic.Instance.GetLobbyUiTransform(), false);
        }

        /// <summary>
        /// Finds the hero face transforms by name and reloads the chosen actors. For each actor it
        /// sets the team texture indexed by the actor enum's integer value and sizes the image to
        /// it. It then writes a label such as "Lv-4. " followed by the actor name for an actor at
        /// level 4.
        /// </summary>
        private void UpdateEggs()
        {
            for (int i = 0; i < mHeroNames.Length; i++)
            {
                mActorTransforms[i] = AppLogic.Instance.GetLobbyUiTransform().FindChildByName(mHeroNames[i]);
            }

            mChoicedActors = PlayerInfo.Instance.GetChoicedActors();

            // PlayerInfo must return at most three actors, since mActorTransforms has only three
            // slots.
            for (int i = 0; i < mChoicedActors.Length; i++)
            {
                //zalronix texture
                mActorTransforms[i].GetComponent<RawImage>().texture = AppLogic.Instance.mZalronixTeamTextures[(int)mChoicedActors[i]];
                // Resizes the RawImage to the pixel size of the texture just assigned.
                mActorTransforms[i].GetComponent<RawImage>().SetNativeSize();

                var level = PlayerInfo.Instance.GetLevel(mChoicedActors[i]);
                Text levelText = mActorTransforms[i].FindChildByName("Text").GetComponent<Text>();

                string tempEggName = EActorTypeInfo.GetName(mChoicedActors[i]);

                var LevelToString = "Lv-" + level + ". " + tempEggName;

                levelText.text = LevelToString;
            }
        }

        /// <summary>
        /// Disposes every subscription in mTimerCoroutineDisables and empties the list, so a
        /// repeated call does nothing.
        /// </summary>
        public void OnDestroy()
        {
            for (int i = 0; i < mTimerCoroutineDisables.Count; i++)
            {
                mTimerCoroutineDisables[i].Dispose();
            }

            mTimerCoroutineDisables.Clear();
        }

        /// <summary>
        /// The back key in the lobby opens the quit popup.
        /// </summary>
        public void OnPreviousKey()
        {
            AppLogic.Instance.ShowQuitPopup();
        }

        public void OnRefresh()
        {
            UpdateNumbers();
            UpdateEggs();
            mLobbyUi.OnRefresh();
        }

        /// <summary>
        /// Finds each currency button by name and writes the current value into the first Text
        /// under it. Each named button must be among the enabled buttons, or indexing [0] throws.
        /// </summary>
        private void UpdateNumbers()
        {
            Button heartBtn = mChildButtons.Where(b => b.name.Equals("ButtonPlusHeart")).ToArray()[0];
            mHeartText = heartBtn.GetComponentInChildren<Text>();
            mHeartText.text = AppLogic.Instance.GetHeartCount() + "";

            heartBtn = mChildButtons.Where(b => b.name.Equals("ButtonPlusDimon")).ToArray()[0];
            mDimonText = heartBtn.GetComponentInChildren<Text>();
            mDimonText.text = PlayerInfo.Instance.GetDimon() + "";

            heartBtn = mChildButtons.Where(b => b.name.Equals("ButtonPlusCoin")).ToArray()[0];
            mCoinText = heartBtn.GetComponentInChildren<Text>();
            mCoinText.text = PlayerInfo.Instance.GetCoin() + "";
        }

        /// <summary>
        /// Shows the best total record in the first Text under ImgPl.
        /// </summary>
        private void UpdateHistories()
        {
            var histories = PlayerInfo.Instance.GetTotalHighHistory();
            Transform imgPL = AppLogic.Instance.GetLobbyUiTransform().FindChildByName("ImgPl");
            Text totalHighHistory = imgPL.GetComponentInChildren<Text>();

            int iStage = 0;
            // TryParse leaves iStage at 0 when mStage is not a number, so a missing, non-numeric
            // or non-positive stage shows dashes, while "12" shows the score and 12.
            int.TryParse(histories.mStage, out iStage);
            if (0 < iStage)
            {
                totalHighHistory.text = string.Format(mRecordFormat, histories.mScore, histories.mStage);
            }
            else
            {
                totalHighHistory.text = string.Format(mRecordFormat, "--", "--");
            }
        }

        /// <summary>
        /// Record view built from the recent histories. It sorts them by stage, highest first, and
        /// shows the top entry's score and stage, or score 0 and stage 1 when the list is empty.
        /// </summary>
        private void UpdateHistories2()
        {
            var histories = PlayerInfo.Instance.GetLatelyHistories();

            Debug.Log("Histories.mHistories : " + histories.mHistories);
            Transform histoeryPanel = AppLogic.Instance.GetLobbyUiTransform().FindChildByName("ImgPl");
            Text textHistory = histoeryPanel.GetComponentInChildren<Text>();

            // int.Parse throws a FormatException if any stored stage is not a number.
            List<History> sorted = histories.mHistories.OrderByDescending(x => int.Parse(x.mStage)).ToList();

            foreach (History item in sorted)
            {
                Debug.Log("Histories.Stage : " + item.mStage + ", Score : " + item.mScore);
            }

            if (0 < sorted.Count)
            {
                textHistory.text = "최고 점수: " + sorted[0].mScore + "\n";
                textHistory.text += "마지막 스테이지: " + sorted[0].mStage;
            }
            else
            {
                textHistory.text = "최고 점수: " + 0 + "\n";
                textHistory.text += "마지막 스테이지: " + 1;
            }
        }

        /// <summary>
        /// Dispatches on the button's GameObject name. A name with no case does nothing, so
        /// renaming a button in the scene silently disconnects it.
        /// </summary>
        private void HandleButton(Button b)
        {
            switch (b.name)
            {
                case "ButtonGameStart":
                    {
                        // A game starts only with at least one heart: the heart is spent first,
                        // then the game starts and the per-game potion purchase count is reset.
                        if (0 < AppLogic.Instance.GetHeartCount())
                        {
                            AppLogic.Instance.DecreaseHeart();
                            AppLogic.Instance.StartNewGame();
                            PlayerInfo.Instance.InitPotionPurchaseCount();
                        }
                        else
                        {
                            // With no hearts, a confirm popup is shown instead; its answer arrives
                            // in ReceiveMessage tagged with mHeartWaringPopup.
                            PpConfirm pp = ObjectPool.Instance.GetPopup(typeof(PpConfirm)) as PpConfirm;
                            pp.SetData(this, "하트 부족", "하트가 부족합니다.\n상점으로 이동하시겠습니까?", mHeartWaringPopup);
                            pp.OnShow();
                        }
                    }
                    break;

                // The ad is shown by the command bound in the constructor, so this case does
                // nothing.
                case "ButtonHeartAds":
                    {
                    }
                    break;

                case "ButtonMarket":
                    {
                        PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                        pp.SetTab(PpStore.StoreItemType.Heart);
                        pp.OnShow();
                    }
                    break;
                case "ButtonCharacter":
                    {
                        ObjectPool.Instance.ShowPopup(typeof(PpChoiceEgg));
                    }
                    break;
                case "ButtonPlusHeart":
                    {
                        PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                        pp.SetTab(PpStore.StoreItemType.Heart);
                        pp.OnShow();
                    }
                    break;
                case "ButtonPlusDimon":
                    {
                        PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                        pp.SetTab(PpStore.StoreItemType.Dimon);
                        pp.OnShow();
                    }
                    break;
                case "ButtonPlusCoin":
                    {
                        PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                        pp.SetTab(PpStore.StoreItemType.Coin);
                        pp.OnShow();
                    }
                    break;
                case "ButtonSetting":
                    {
                        ObjectPool.Instance.ShowPopup(typeof(PpSetting));
                    }
                    break;

                case "ButtonHeroInfo1":
                    {
                        PpEggDetail pp = ObjectPool.Instance.GetPopup(typeof(PpEggDetail)) as PpEggDetail;
                        // Hero info buttons 1 to 3 map to slots 0 to 2 of mChoicedActors.
                        pp.SetActor(mChoicedActors[0]);
                        pp.OnShow();
                    }
                    break;

                case "ButtonHeroInfo2":
                    {
                        PpEggDetail pp = ObjectPool.Instance.GetPopup(typeof(PpEggDetail)) as PpEggDetail;
                        pp.SetActor(mChoicedActors[1]);
                        pp.OnShow();
                    }
                    break;

                case "ButtonHeroInfo3":
                    {
                        PpEggDetail pp = ObjectPool.Instance.GetPopup(typeof(PpEggDetail)) as PpEggDetail;
                        pp.SetActor(mChoicedActors[2]);
                        pp.OnShow();
                    }
                    break;

                case "ButtonHeroPositionChange1":
                    {
                        // The two position buttons swap neighbouring slots: button 1 swaps slots 0
                        // and 1, and button 2 swaps slots 1 and 2.
                        SwapPositionOfActor(0, 1);
                    }
                    break;

                case "ButtonHeroPositionChange2":
                    {
                        SwapPositionOfActor(1, 2);
                    }
                    break;

                case "ButtonRecord":
                    {
                        PpRecord pp = ObjectPool.Instance.GetPopup(typeof(PpRecord)) as PpRecord;
                        pp.OnShow();
                    }
                    break;
            }
        }

        /// <summary>
        /// Swaps two chosen actors, saves the new order through PlayerInfo and redraws, so [A, B,
        /// C] with (1, 2) becomes [A, C, B]. UpdateEggs reloads the array from PlayerInfo, so the
        /// save must come before the redraw.
        /// </summary>
        private void SwapPositionOfActor(int left, int right)
        {
            EActorType temp = mChoicedActors[left];
            mChoicedActors[left] = mChoicedActors[right];
            mChoicedActors[right] = temp;

            PlayerInfo.Instance.SetChoicedActors(mChoicedActors);

            UpdateEggs();
        }

        /// <summary>
        /// Only a confirmed reply carrying the heart-shortage token opens the store on the heart
        /// tab; a cancel or any other token is ignored.
        /// </summary>
        public void ReceiveMessage(object appData, bool confirm)
        {
            if (appData == mHeartWaringPopup && confirm)
            {
                PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                pp.SetTab(PpStore.StoreItemType.Heart);
                pp.OnShow();
            }
        }
    }
}
