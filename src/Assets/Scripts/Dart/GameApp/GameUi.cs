/*
 * Drives the in-game heads-up display: stage, score and coin labels, item and potion buttons, the
 * focused actor's portrait and skill gauge, turn arrows through MapLock, and several slide-in
 * animations. Awake registers the singleton, wires the button listeners, places the ready/go and
 * curtain elements and fills the item explanation keys, so it must run before OnShow or any other
 * call. OnShow reads the current stage from the navigation data and resets the labels and focus,
 * and OnHide stops coroutines and deactivates the object. The focus set by SetFocus is shared
 * state read by potion clicks, the skill button and the potion button refresh, and item and potion
 * clicks are passed to the listeners given through SetListener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Dart.Utility;

namespace Dart.GameApp
{			    		
	public class GameUi : MonoBehaviour, IConfirmPopupListener
	{
        /// <summary>
        /// Receivers for item and potion clicks; both stay null until SetListener runs, so an item
        /// click before that throws a NullReferenceException.
        /// </summary>
        private IItemClickable mItemListener;
        private IPotionClickable mPotionListener;
		public Text mStageNumber;
		public Text mScore;
		public Text mCoin;
        public Text mGainCoin;
        public Text mItemExplanText;
        public Transform mItemExplan;
        public MapLock mMapLock;  
        public Button mPauseButton;
        public ItemButton[] mItemButtons;
        public PotionButton[] mPotionButtons;
        public PotionEffect mPotionEffect;
        public RectTransform mPostEffect;
        public RectTransform mFrontEffect;
        public GameObject mSpriteHurryUp;
        public Button mItemShop;
        public RawImage mFocusActorPortrait;
        public Text mFocusActorLevel;
        public Image mSkillGageHigh;
        public Image mSkillGageLow;
        public ActorView mActorView;
        /// <summary>
        /// Slot j shows the j-th chosen actor in ShowActorInfo, so there must be at least as many
        /// slots as chosen actors; GetActorSize reads slot 0.
        /// </summary>
        public ActorInfo[] mActorInfos;
        /// <summary>
        /// Stage number of the current navigation entry, refreshed by OnShow and OnRefresh.
        /// </summary>
        private int mCurrentStage;
        /// <summary>
        /// Set in Awake with no check, so a later GameUi's Awake replaces it; it is null until the
        /// first Awake.
        /// </summary>
        private static GameUi sInstance;
        public static GameUi Instance
        {
            get { return sInstance; }        
        }

        private void Awake()
        {
            sInstance = this;

            InitButton();
            InitReadyGo();
            InitCurtain();
            Miscellaneous.SetActive(mItemExplan,false);
            // Only these three types get explanation keys, so ChangeItemExplanTitle with any other
            // type throws KeyNotFoundException, and a second Add of the same key would throw
            // ArgumentException.
            mExplainDict.Add(EItemType.Hammer, "cKeyItemCommentHammer");
            mExplainDict.Add(EItemType.BrokenClock, "cKeyItemCommentBrokenClock");
            mExplainDict.Add(EItemType.Lightning, "cKeyItemCommentLightning");
            // Scales the hurry-up sprite to cover the device's world area: with sprite bounds of 4
            // x 8 and a world size of 6 x 12, the scale becomes 1.5 x 1.5.
            Vector2 backgroundSize = mSpriteHurryUp.GetComponent<SpriteRenderer>().sprite.bounds.size;
            mSpriteHurryUp.transform.localScale = new Vector3(Helper.mDeviceWorldWidth / backgroundSize.x, Helper.mDeviceWorldHeight / backgroundSize.y, 1f);
            mSpriteHurryUp.SetActive(false);

            // Actor slots start disabled; ReceiveMessage enables them once the item shop confirms.
            EnableActorInfoButtons(false);
        }

        /// <summary>
        /// Each actor slot must carry a Button component, or GetComponent returns null and setting
        /// interactable throws.
        /// </summary>
        public void EnableActorInfoButtons(bool enable)
        {
            for (int i = 0; i < mActorInfos.Length; ++i)
            {
                Button button = mActorInfos[i].GetComponent<Button>();
                button.interactable = enable;
            }
        }

        public Vector2 GetActorSize()
        {
            // Size in sprite pixels of the first slot's image, taken from its sprite rect rather
            // than from the on-screen RectTransform.
            Button button = mActorInfos[0].GetComponent<Button>();
            Image image = button.GetComponent<Image>();
            return new Vector2(image.sprite.rect.width, image.sprite.rect.height);
        }


        public void OnShow()
        {
            this.gameObject.SetActive(true);
            mSpriteHurryUp.SetActive(false);

            // The stage number comes from the navigation entry at the player's current order; an
            // order outside mNavigations throws.
            int order = PlayerInfo.Instance.GetCurrentNavigationOrder();
            int stageNumber = DataManager.SpotInfo.mNavigations[order].mNumber;
            mCurrentStage = stageNumber;

            mMapLock.OnShow();
            
            ShowNumber();
            ShowFocus();
            ReloadItemCount();
            EnableActorInfoButtons(false);

            // A cleared purchase lets the per-frame check set up in InitButton enable the shop
            // button again whenever potions may be used.
            AppLogic.Instance.CurrentPurchasePotion = EPotionType.None;
        }

        public void ShowActorInfo()
        {
            // Matches each chosen actor type against the playing team; if a type matches several
            // playing actors the last one wins, and a choice with no match leaves its slot
            // untouched.
            EActorType[] choicedActors = PlayerInfo.Instance.GetChoicedActors();
            List<ZalronixTeamBehaviour> actors = PlayingActor.GetPlayingZalronixTeamBehaviours();

            for (int j = 0; j < choicedActors.Length; ++j)
            {
                for (int i = 0; i < actors.Count; ++i)
                {
                    if (choicedActors[j] == actors[i].ActorType)
                    {
                        mActorInfos[j].Ready(actors[i]);
                    }
                }
            }
        }

        public void InitUsedPotions()
        {
            for(int i = 0;i<mActorInfos.Length;++i)
            {
                // Slots without an actor, or with a destroyed one, fail the implicit bool test and
                // are skipped.
                ZalronixTeamBehaviour actor = mActorInfos[i].GetActor();
                if (actor)
                {
                    actor.InitUsedAllPotions();
                }
            }
        }

        /// <summary>
        /// Lighter than OnShow: updates the stage, item, coin and gained-coin labels from current
        /// data, but leaves the score label, the focus and the actor buttons as they are.
        /// </summary>
        public void OnRefresh()
        {
            int order = PlayerInfo.Instance.GetCurrentNavigationOrder();
            int stageNumber = DataManager.SpotInfo.mNavigations[order].mNumber;
            mCurrentStage = stageNumber;

            mStageNumber.text = mCurrentStage + string.Empty;
            ReloadItemCount();
            ChangeCoinNumber();
            ChangeGainCoin();
        }

        public void OnHide()
        {
            // Stops coroutines started on this component, such as those nested by ChangeTurn and
            // ShowStartAnimation, before the labels and focus are cleared.
            StopAllCoroutines();
            HideNumber();
            HideButton();
            HideReadyGo();
            HideFocus();
            mSpriteHurryUp.SetActive(false);
            this.gameObject.SetActive(false);
        }

        public IEnumerator ShowStartAnimation()
        {
            // The nested StartCoroutine runs on this component, so the caller resumes only when
            // the map lock animation ends, and OnHide's StopAllCoroutines also stops it.
            yield return StartCoroutine(mMapLock.ShowStartAnimation());
        }

        public IEnumerator ChangeTurn(int turn, ETeamType type)
        {
            // Potion markers are refreshed only when the Zalronix team's turn starts, before the
            // arrow animation is awaited.
            if(type == ETeamType.TeamZalronix)
            {
                RefreshPotionButton();
            }
            yield return StartCoroutine(mMapLock.ChangeTurnArrow(turn,type));
        }
        
        public IEnumerator ChangeTurnBrokenClock(int turn, ETeamType type)
        {
            yield return StartCoroutine(mMapLock.ChangeTurnArrowBrokenClock(turn, type));
        }

        public void ChnageTurnNumberToZero()
        {
            mMapLock.ChangeTurnCount(0);
        }
        public void ChangeTurnTimer(float p)
        {
            mMapLock.ChangeTurnTimer(p);
        }
        
        public void ShowHurryUp(bool show)
        {
            mSpriteHurryUp.SetActive(show);
        }

        public void ToggleHurryUp()
        {
            // Flips the overlay's own active flag, whatever the state of its parents.
            mSpriteHurryUp.SetActive(!mSpriteHurryUp.activeSelf);
        }

        public void OffHurryUp()
        {
            mSpriteHurryUp.SetActive(false);
        }

        /// <summary>
        /// Maps an item type to a language key; it is filled in Awake and read by
        /// ChangeItemExplanTitle.
        /// </summary>
        private readonly Dictionary<EItemType, string> mExplainDict = new Dictionary<EItemType, string>();
        public void ChangeItemExplanTitle(EItemType type)
        {
            Miscellaneous.SetActive(mItemExplan,true);
            mItemExplanText.text = Language.GetWord(mExplainDict[type]);
        }

        public void ChangeItemExplanCountDownTimer(float time)
        {
            // activeInHierarchy is also false when a parent is inactive, so the panel is activated
            // in that case too.
            if(!mItemExplan.gameObject.activeInHierarchy)
            {
                Miscellaneous.SetActive(mItemExplan, true);
            }
            // Two integer and two fractional digits: 5.3 becomes 05.30, with the current culture's
            // decimal separator.
            mItemExplanText.text = string.Empty + string.Format("{0:00.00}", time);
        }
        /// <summary>
        /// Returns one item button to normal scale; the overload below resets every item button.
        /// </summary>
        public void HideItemExplan(EItemType type)
        {
            ToNormal(type);
            Miscellaneous.SetActive(mItemExplan, false);
        }
        public void HideItemExplan()
        {
            ToNormalAll();
            Miscellaneous.SetActive(mItemExplan, false);
        }

        public void ShowUsingSkillButtonRotation()
        {
            mActorView.ShowSkillUsingImageRotation();
        }

        public void HideUsingSkillButtonRotation()
        {
            mActorView.HideSkillUsingImageRotation();
        }

        public bool CanMovingTurnArrow()
        {
            return !mMapLock.IsDoingTurnArrow();
        }

        /// <summary>
        /// Index 1 is the hidden start position and index 2 the other end of the slide; InitCurtain
        /// fills only the right pair, InitCurtain2 fills all three.
        /// </summary>
        private Vector2 mTopPosition1;
        private Vector2 mLeftPosition1;
        private Vector2 mRightPosition1;
        private Vector2 mTopPosition2;
        private Vector2 mLeftPosition2;
        private Vector2 mRightPosition2;

        public Image mCurtainTop;
        public Image mCurtainLeft;
        public Image mCurtainRight;
        public Text mOneShotBonusScore;
        public Text mAliveBonusScore;
        public Text mBonusScoreTitle;
        /// <summary>
        /// First Text under the right curtain, found in InitCurtain; it shows the stage score once
        /// the curtain arrives.
        /// </summary>
        private Text mClearStageScore;
        private void InitCurtain()
        {
            mRightPosition1 = mCurtainRight.rectTransform.anchoredPosition;

            // Half the device world size plus half the canvas size puts the right curtain just
            // off-screen: with a half width of 3 and a canvas width of 1080, position 1 is x = 543
            // and position 2 is x = -543, on the opposite side.
            float width = Helper.mDeviceWorldWidth / 2f;
            float height = Helper.mDeviceWorldHeight / 2f;
            // The root transform must be a RectTransform; otherwise the cast gives null and
            // reading sizeDelta throws.
            RectTransform canvas = transform.root as RectTransform;
            mRightPosition1 = new Vector2(width + canvas.sizeDelta.x / 2f, -height + canvas.sizeDelta.y / 2f);
            mRightPosition2 = new Vector2(-width - canvas.sizeDelta.x / 2f, -height + canvas.sizeDelta.y / 2f);

            mClearStageScore = mCurtainRight.GetComponentInChildren<Text>();

            // The curtain and bonus labels start hidden at position 1; CoShowCurtain activates
            // them.
            mCurtainRight.rectTransform.anchoredPosition = mRightPosition1;
            mCurtainRight.gameObject.SetActive(false);
            mBonusScoreTitle.gameObject.SetActive(false);
            mOneShotBonusScore.gameObject.SetActive(false);
            mAliveBonusScore.gameObject.SetActive(false);
        }
        
        private void InitCurtain2()
        {
            // Each pair holds a position outside the device area and one inside it: with a half
            // height of 5 and a top curtain 2 tall, the top curtain moves between y = 6 and y = 4.
            // The side curtains also sit 50 units below their bottom-aligned position.
            mTopPosition1 = mCurtainTop.rectTransform.anchoredPosition;
            mLeftPosition1 = mCurtainLeft.rectTransform.anchoredPosition;
            mRightPosition1 = mCurtainRight.rectTransform.anchoredPosition;

            float width = Helper.mDeviceWorldWidth / 2f;
            float height = Helper.mDeviceWorldHeight / 2f;


            mTopPosition1 = new Vector2(0, height + mCurtainTop.rectTransform.sizeDelta.y / 2f);
            mTopPosition2 = new Vector2(0, height - mCurtainTop.rectTransform.sizeDelta.y / 2f);

            mLeftPosition1 = new Vector2(-width - mCurtainLeft.rectTransform.sizeDelta.x / 2f, -50f + (-height + mCurtainLeft.rectTransform.sizeDelta.y / 2f));
            mLeftPosition2 = new Vector2(-width + mCurtainLeft.rectTransform.sizeDelta.x / 2f, -50f + (-height + mCurtainLeft.rectTransform.sizeDelta.y / 2f));

            mRightPosition1 = new Vector2(width + mCurtainRight.rectTransform.sizeDelta.x / 2f, -50f + (-height + mCurtainRight.rectTransform.sizeDelta.y / 2f));
            mRightPosition2 = new Vector2(width - mCurtainRight.rectTransform.sizeDelta.x / 2f, -50f + (-height + mCurtainRight.rectTransform.sizeDelta.y / 2f));

            mCurtainTop.rectTransform.anchoredPosition = mTopPosition1;
            mCurtainLeft.rectTransform.anchoredPosition = mLeftPosition1;
            mCurtainRight.rectTransform.anchoredPosition = mRightPosition1;

            mCurtainTop.gameObject.SetActive(false);
            mCurtainLeft.gameObject.SetActive(false);
            mCurtainRight.gameObject.SetActive(false);
        }

        /// <summary>
        /// With show true the right curtain slides from position 1 to the centre in about 0.5 s,
        /// then the bonuses are added and shown and the coroutine waits one more second; with show
        /// false it slides from the centre to position 2. In both cases the curtain and bonus
        /// labels end active and their texts are cleared first.
        /// </summary>
        public IEnumerator CoShowCurtain(bool show)
        {
            mCurtainRight.gameObject.SetActive(true);
            mBonusScoreTitle.gameObject.SetActive(true);
            mOneShotBonusScore.gameObject.SetActive(true);
            mAliveBonusScore.gameObject.SetActive(true);
            mClearStageScore.text = string.Empty;
            mAliveBonusScore.text = string.Empty;
            mOneShotBonusScore.text = string.Empty;

            float duration = 0.5f;
            float percentage = 0f;
            float startX = show ? mRightPosition1.x : mRightPosition2.x;
            float centerX = 0f;
            float endX = show ? mRightPosition1.x : mRightPosition2.x;

            if (show)
            {
                while (percentage < 1f)
                {
                    // percentage can pass 1 on the last frame, but Mathf.Lerp clamps t to 0..1, so
                    // the curtain stops exactly at its end point; smoothDeltaTime makes the
                    // duration approximate.
                    percentage += Time.smoothDeltaTime / duration;
                    float x = Mathf.Lerp(startX, centerX, percentage);
                    mCurtainRight.rectTransform.anchoredPosition = new Vector2(x, mRightPosition1.y);
                    yield return null;
                }

                // The bonuses are read and added to the score before InitOneShotCount and
                // InitTurnScore are called, and the last stage score is the current stage score
                // plus both bonuses.
                int aliveBonusScore = GameStatus.GetAliveBonusScore();
                int oneShotBonusScore = GameStatus.GetOneShotBonusScore();
                GameStatus.AddScore(oneShotBonusScore);
                GameStatus.AddScore(aliveBonusScore);
                mAliveBonusScore.text = "생존 보너스: " + aliveBonusScore;
                mOneShotBonusScore.text = "원샷 점수: " + oneShotBonusScore;
                GameStatus.SetLastStageScore(GameStatus.GetCurrentStageScore() + aliveBonusScore + oneShotBonusScore);
                Instance.ChangeScore();
                GameStatus.InitOneShotCount();
                GameStatus.InitTurnScore();

                mClearStageScore.text = GameStatus.GetStageScore().ToString();
                yield return new WaitForSeconds(1f);
            }
            else
            {
                percentage = 0f;
                while (percentage < 1f)
                {
                    percentage += Time.smoothDeltaTime / duration;
                    float x = Mathf.Lerp(centerX, endX, percentage);
                    mCurtainRight.rectTransform.anchoredPosition = new Vector2(x, mRightPosition1.y);
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Slides the top curtain first, then the left and right curtains together, about 0.5 s
        /// each; show true moves from position 1 to 2 and false moves back. It relies on
        /// InitCurtain2 having filled the top and left positions.
        /// </summary>
        public IEnumerator CoShowCurtain2(bool show)
        {
            mCurtainTop.gameObject.SetActive(true);
            mCurtainLeft.gameObject.SetActive(true);
            mCurtainRight.gameObject.SetActive(true);

            float duration = 0.5f;
            float percentage = 0f;
            float startY = show ? mTopPosition1.y : mTopPosition2.y;
            float endY = show ? mTopPosition2.y : mTopPosition1.y;

            while (percentage < 1f)
            {
                percentage += Time.smoothDeltaTime / duration;
                float y = Mathf.Lerp(startY, endY, percentage);
                mCurtainTop.rectTransform.anchoredPosition = new Vector2(mTopPosition1.x, y);
                yield return null;
            }

            percentage = 0f;
            float leftStartX = show ? mLeftPosition1.x : mLeftPosition2.x;
            float leftEndX = show ? mLeftPosition2.x : mLeftPosition1.x;
            float rightStartX = show ? mRightPosition1.x : mRightPosition2.x;
            float rightEndX = show ? mRightPosition2.x : mRightPosition1.x;
            while (percentage < 1f)
            {
                percentage += Time.smoothDeltaTime / duration;
                float x = Mathf.Lerp(leftStartX, leftEndX, percentage);
                mCurtainLeft.rectTransform.anchoredPosition = new Vector2(x, mLeftPosition1.y);

                x = Mathf.Lerp(rightStartX, rightEndX, percentage);
                mCurtainRight.rectTransform.anchoredPosition = new Vector2(x, mRightPosition1.y);
                yield return null;
            }
        }


        private ZalronixTeamBehaviour mFocusBehaviour;
        /// <summary>
        /// Unity's overloaded != treats a destroyed behaviour as null, so a destroyed focus is
        /// invalid as well as a dead one.
        /// </summary>
        public bool IsFocusValid()
        {
            return mFocusBehaviour != null && mFocusBehaviour.IsAlive();
        }

        /// <summary>
        /// Both branches end by refreshing the potion buttons, so the buttons always match the new
        /// focus; the null branch also shrinks the portrait to zero size.
        /// </summary>
        public void SetFocus(ZalronixTeamBehaviour focus)
        {
            mFocusBehaviour = focus;
            if(mFocusBehaviour == null)
            {
                mFocusActorPortrait.texture = null;
                mFocusActorLevel.text = string.Empty;
                mSkillGageLow.gameObject.SetActive(false);
                mSkillGageHigh.gameObject.SetActive(false);
                mFocusActorPortrait.rectTransform.sizeDelta = Vector2.zero;

                RefreshPotionButton();
            }
            else
            {
                EActorType type = focus.ActorType;
                // The actor type's numeric value indexes the texture array, so the array must be
                // ordered like EActorType.
                Texture texture = AppLogic.Instance.mZalronixTeamTextures[((int)type)];
                mFocusActorLevel.text = "LV." + PlayerInfo.Instance.GetLevel(type);
                mFocusActorPortrait.texture = texture;
                // SetNativeSize restores the size that the null branch set to zero.
                mFocusActorPortrait.SetNativeSize();


                RefreshPotionButton();
            }
        }

        /// <summary>
        /// With a focus, each potion button shows its effect if the focused actor has used that
        /// potion; without one every effect is cleared. Both loops run to
        /// EPotionTypeInfo.GetCount(), so mPotionButtons and the used-potion array need at least
        /// that many entries.
        /// </summary>
        private void RefreshPotionButton()
        {
            if (mFocusBehaviour)
            {
                bool[] bools = mFocusBehaviour.GetUsedPotion();
                for (int j = 0; j < EPotionTypeInfo.GetCount(); ++j)
                {
                    mPotionButtons[j].ShowPotionEffect(bools[j]);
                }
            }
            else
            {
                for (int i = 0; i < EPotionTypeInfo.GetCount(); ++i)
                {
                    mPotionButtons[i].ShowPotionEffect(false);
                }
            }
        }

        private void ShowFocus()
        {
            SetFocus(null);
        }

        private void HideFocus()
        {
            SetFocus(null);
        }

        /// <summary>
        /// Both gauges get the same fill, but the low one shows below 0.6 and the high one
        /// otherwise: 0.45 shows the low gauge, 0.6 the high. A dead focus is cleared, and a focus
        /// that is neither alive nor dead keeps its gauges as they are.
        /// </summary>
        private void DrawSkillGage()
        {            
            if (mFocusBehaviour != null)
            {
                if (mFocusBehaviour.IsAlive())
                {
                    float ratio = mFocusBehaviour.SkillRatio();
                    mSkillGageHigh.fillAmount = ratio;
                    mSkillGageLow.fillAmount = ratio;

                    bool show = ratio < 0.6f;
                    mSkillGageLow.gameObject.SetActive(show);
                    mSkillGageHigh.gameObject.SetActive(!show);
                }
                else if (mFocusBehaviour.IsDead())
                {
                    HideFocus();
                }
            }
        }
                
        private void Update()
        {

        }

        /// <summary>
        /// Any type other than the three handled ones changes nothing.
        /// </summary>
        public void ChangeItemCount(EItemType type, string count)
        {
            switch (type)
            {
                case EItemType.Hammer:
                    mItemCountHammer.text = count;
                    break;
                case EItemType.BrokenClock:
                    mItemCountBrokenClock.text = count;
                    break;
                case EItemType.Lightning:
                    mItemCountLightning.text = count;
                    break;
            }
            
        }

        /// <summary>
        /// Also hides the explanation panel and returns every item button to normal scale through
        /// HideItemExplan.
        /// </summary>
        public void ReloadItemCount()
        {
            HideItemExplan();
            ChangeItemCount(EItemType.Hammer,CheckItemCount(EItemType.Hammer));
            ChangeItemCount(EItemType.BrokenClock, CheckItemCount(EItemType.BrokenClock));
            ChangeItemCount(EItemType.Lightning, CheckItemCount(EItemType.Lightning));
        }
        /// <summary>
        /// A count of zero or less shows a plus sign instead of a number.
        /// </summary>
        private string CheckItemCount(EItemType type)
        {
            int itemcount = PlayerInfo.Instance.GetCount(type);
            if (0 < itemcount)
            {
                return string.Empty + itemcount;
            }
            else
            {
                return "+";
            }
        }

        public Text mItemCountHammer;
        public Text mItemCountBrokenClock;
        public Text mItemCountLightning;

        public void SetTurn()
        {
        }

        /// <summary>
        /// Listeners are added and never removed, so this must run only once, as it does from
        /// Awake.
        /// </summary>
        private void InitButton()
        {
            mPauseButton.onClick.AddListener(OnPause);
            for (int i = 0; i < mItemButtons.Length; ++i)
            {
                ItemButton iButton = mItemButtons[i];
                // Each lambda captures iButton, which is declared inside the loop, so every
                // listener gets its own button; capturing i would give all of them the final
                // index.
                iButton.Init();
                iButton.GetButton().onClick.AddListener(() => OnItemButton(iButton));     
            }

            for (int i = 0; i < mPotionButtons.Length; ++i)
            {
                PotionButton pButton = mPotionButtons[i];
                // The array index becomes the potion type, so mPotionButtons must be ordered like
                // EPotionType.
                pButton.Init((EPotionType)i);
                pButton.GetButton().onClick.AddListener(() => OnPotionButton(pButton));
            }

            mActorView.GetButton().onClick.AddListener(() => OnActorFaceButton(mActorView.GetButton()));
            mItemShop.onClick.AddListener(OnShowItemShop);

            // Every frame the shop button is enabled only when potions may be used and no purchase
            // is pending, which overrides EnableShopButton on the next frame; AddTo(this) disposes
            // the subscription when this component's GameObject is destroyed.
            Observable.EveryUpdate().Subscribe(_ =>
            {
                if (GameStatus.IsCanUsePotion())
                {
                    if (AppLogic.Instance.CurrentPurchasePotion == EPotionType.None)
                    {
                        mItemShop.interactable = true;
                    }
                    else
                    {
                        mItemShop.interactable = false;
                    }
                }
                else
                {
                    mItemShop.interactable = false;
                }

            }).AddTo(this);
        }

        public void EnableShopButton(bool enable)
        {
            mItemShop.interactable = enable;
        }

        private void HideButton()
        {
        }

        public void SetListener(IItemClickable itemClickable, IPotionClickable potionClickable)
        {
            mItemListener = itemClickable;
            mPotionListener = potionClickable;

        }

        public void ChangeState(EGameStatus newEGameStatus)
        {
        }

        void OnPause()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpPause));
        }

        void OnItemButton(ItemButton button)
        {
            // The listener decides whether the item was used; only then is the button enlarged,
            // and ToNormal or HideItemExplan shrinks it back.
            bool itemUsed = mItemListener.OnItemClick(button.mType);
            if (itemUsed)
            {
                button.ToBig();
            }
        }

        void OnPotionButton(PotionButton button)
        {
            // Needs potion use allowed, a live focus, the potion not yet applied to it and enough
            // coins; otherwise nothing happens, apart from a toast when coins are short.
            if (GameStatus.IsCanUsePotion() && IsFocusValid())
            {
                if (!mFocusBehaviour.IsPotionApplied(button.mType))
                {
                    int potionPrice = button.GetCoin();
                    if (PlayerInfo.Instance.GetCoin() < potionPrice)
                    {
                        ObjectPool.Instance.ShowToast("코인이 부족합니다.");
                    }
                    else
                    {
                        // Coins are taken and the label refreshed before the potion is applied and
                        // the listener is told.
                        PlayerInfo.Instance.DecreaseCoin(potionPrice);
                        ChangeCoinNumber();
                        button.ShowPotionEffect(true);
                        // Places the arrow above the actor: with MeshSize.y 40 and a y scale of
                        // 1.5 it rises 10 + 40 / 2 * 1.5 = 40 units, and z drops by 10, the same
                        // shift the score and coin effects use.
                        Vector3 usePos = mFocusBehaviour.transform.localPosition;
                        usePos.y += 10f + mFocusBehaviour.MeshSize.y / 2f * mFocusBehaviour.transform.localScale.y;
                        usePos.z -= 10f;
                        EffectManager.ShowPotionArrow(mPostEffect, usePos, button.mType);
                        mFocusBehaviour.UsePotion(button.mType);
                        mPotionListener.OnPotionClick(button.mType);
                    }
                }
            }
        }

        /// <summary>
        /// appData is compared with type names through Equals, so it must not be null. From the
        /// item shop, a false confirm opens the potion purchase popup with the actor slots
        /// disabled, and a true confirm enables the slots and shows their selection marks.
        /// </summary>
        public void ReceiveMessage(object appData, bool confirm)
        {
            if(appData.Equals("PpItemShop"))
            {
                if (!confirm)
                {
                    EnableActorInfoButtons(false);
                    PpPurchasePotion popup = ObjectPool.Instance.GetPopup(typeof(PpPurchasePotion)) as PpPurchasePotion;
                    popup.SetData(this);
                    popup.OnShow();
                }
                else
                {
                    EnableActorInfoButtons(true);
                    ShowSelectionMark(true);
                }
            }
            else if(appData.Equals("PpPurchasePotion"))
            {
            }
        }

        public void ShowSelectionMark(bool show)
        {
            for (int i = 0; i < mActorInfos.Length; ++i)
            {
                mActorInfos[i].ShowSelectionMark = show;
            }
        }

        private void OnShowItemShop()
        {
            PpItemShop popup = ObjectPool.Instance.GetPopup(typeof(PpItemShop)) as PpItemShop;
            // Passes this component, which implements IConfirmPopupListener, to the popup.
            popup.SetData(this);
            popup.OnShow();
        }

        public void ToNormal(EItemType type)
        {
            // The type is cast to an index, so mItemButtons must be ordered like EItemType.
            mItemButtons[(int)type].ToNormal();
        }
        public void ToNormalAll()
        {
            foreach(ItemButton button in mItemButtons)
            {
                button.ToNormal();
            }
        }

        public void OnActorFaceButton(Button button)
        {
            // Short-circuit: the skill is tried only with a live focus, and the rotation shows
            // only when UseSkillIfPossible returns true.
            bool activeSkill = IsFocusValid() && mFocusBehaviour.UseSkillIfPossible();
            if(activeSkill)
            {
                mActorView.ShowSkillUsingImageRotation();
            }
        }

        public Sprite[] mReadyGoEffectSprites;
        private Vector2 mReadyStartPosition;
        private Vector2 mReadyEndPosition;
        private Vector2 mGoStartPosition;
        private Vector2 mGoEndPosition;
        public RectTransform mReady;
        public RectTransform mGo;
        public SpriteRenderer mReadyGoEffect;

        private void InitReadyGo()
        {
            // Ready drops from 100 units above Helper.mTop to y = 0, Go rises from 100 units below
            // Helper.mBottom to 0 - (48 + 67) = -115, and the burst effect sits at y = -48,
            // between them.
            mReadyStartPosition = new Vector2(0f, Helper.mTop + 100f);
            mReadyEndPosition = new Vector2(0, 0);
            mGoStartPosition = new Vector2(0f, Helper.mBottom - 100f);
            mGoEndPosition = new Vector2(0, mReadyEndPosition.y - (48 + 67));

            mReadyGoEffect.transform.localPosition = new Vector3(0f, -48f, mReadyGoEffect.transform.localPosition.z);
        }

        private void HideReadyGo()
        {
            Miscellaneous.SetActive(mReady, false);
            Miscellaneous.SetActive(mGo, false);
            mReadyGoEffect.gameObject.SetActive(false);
        }

        private void ReadyReadyGo()
        {
            mReady.anchoredPosition = mReadyStartPosition;
            mGo.anchoredPosition = mGoStartPosition;
            mReadyGoEffect.sprite = null;
            Miscellaneous.SetActive(mReady, true);
            Miscellaneous.SetActive(mGo, true);
            mReadyGoEffect.gameObject.SetActive(true);
        }

        /// <summary>
        /// Three phases of about 0.4 s: Ready drops in, then Go rises, then after the effect frames
        /// both slide back to their start positions together before everything is hidden. The
        /// frames play from the second sprite onward at 0.06 s each, so a 6-sprite array takes 0.3
        /// s.
        /// </summary>
        private IEnumerator ShowReadGoAnim()
        {
            ReadyReadyGo();

            float percentage = 0f;
            while (percentage <= 1f)
            {
                percentage += Time.smoothDeltaTime / 0.4f;
                float y = Mathf.Lerp(mReadyStartPosition.y, mReadyEndPosition.y, percentage);
                mReady.anchoredPosition = new Vector2(0f, y);
                yield return null;
            }

            percentage = 0;
            while (percentage <= 1f)
            {
                percentage += Time.smoothDeltaTime / 0.4f;
                float y = Mathf.Lerp(mGoStartPosition.y, mGoEndPosition.y, percentage);
                mGo.anchoredPosition = new Vector2(0f, y);
                yield return null;
            }

            for (int i = 1; i < mReadyGoEffectSprites.Length; ++i)
            {
                mReadyGoEffect.sprite = mReadyGoEffectSprites[i];
                yield return new WaitForSeconds(0.06f);
            }
            mReadyGoEffect.sprite = null;



            percentage = 0;
            while (percentage <= 1f)
            {
                percentage += Time.smoothDeltaTime / 0.4f;
                float readyY = Mathf.Lerp(mReadyEndPosition.y, mReadyStartPosition.y, percentage);
                mReady.anchoredPosition = new Vector2(0f, readyY);

                float goY = Mathf.Lerp(mGoEndPosition.y, mGoStartPosition.y, percentage);
                mGo.anchoredPosition = new Vector2(0f, goY);
                yield return null;
            }

            HideReadyGo();
        }

		public void ShowScoreEffect(int score, Vector3 pos)
		{
			// The effect is drawn under mPostEffect, 10 units toward negative z from the given
			// position.
			EffectManager.ShowCollisionScore(mPostEffect, pos - new Vector3(0f,0f,10f), score);
		}

        public void ShowGainCoinEffect(Vector3 pos)
        {
            EffectManager.ShowEffect(EEffectType.CoinBurst, mPostEffect, pos - new Vector3(0f, 0f, 10f));
        }

        private void ShowNumber()
        {
            // Shows the stage number and the player's current coins, and resets the score and
            // gained-coin labels to 0.
            mStageNumber.text = mCurrentStage + string.Empty;
            mScore.text = "0";
            ChangeCoinNumber();
            mGainCoin.text = "0";
        }

        private void HideNumber()
        {
        }

        public void ChangeCoinNumber()
        {
            mCoin.text = PlayerInfo.Instance.GetCoin() + string.Empty;
        }

        public void ChangeScore()
        {
            mScore.text = GameStatus.GetStageScore().ToString();
        }

        public void ChangeGainCoin()
        {
            mGainCoin.text = GameStatus.GetTemporaryCoin().ToString();
        }
	}
}
