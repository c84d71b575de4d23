/*
 * Offers to spend dimon so a finished game can continue, either by adding turns or by resurrecting
 * chosen eggs. Ready sets the mode, title, panels, gained coin and held dimon. AfterAppear sets
 * the price and registers for refreshes; BeforeHide unregisters. The purchase button deducts dimon
 * when enough is held; otherwise it opens a PpConfirm popup that can lead to the store. A
 * successful purchase hides the popup with a mode message, and AfterHide turns that message into
 * one call on the IContinue listener.
 */
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpContinue : PopupPage, IConfirmPopupListener
    {

        public enum EContinueType
        {
            AddTurn,
            ResurrectionEgg,
        }
        #region Inspector Variable
        public Text mTitle;

        public Image mImagePanelTurn;
        public Image mImagePanelEgg;

        public Text mGainCoin;
        public Text mHoldingDimon;
        public Text mDimonPrice;

        public EggBox[] mEggBoxes;
        public Image[] mSelectedImage;
        #endregion
        #region Member Variable
        public const int cDimonPrice = 3;
        private const string cMsgTurn = "TURN";
        private const string cMsgEgg = "EGG";
        private const string cKeyBuyDimon = "BuyDimon";
        private int mNeededDimonPrice;
        /// <summary>
        /// Holds one selection flag per egg box, indexed by box position, so mEggBoxes may hold at
        /// most three boxes.
        /// </summary>
        private readonly bool[] mEggSelected = new bool[3];

        private EContinueType mType;
        private IContinue mListener;
        /// <summary>
        /// mType drives the title, the panels and the purchase branch. This field gets the same
        /// value in Ready and drives the pricing in AfterAppear.
        /// </summary>
        private EContinueType mContinueType;
        #endregion

        public void Ready(IContinue listener, EContinueType type, int gainCoin)
        {
            mListener = listener;
            mType = type;
            string title = (mType == EContinueType.AddTurn) ? "이어하기 턴 추가" : "이어하기 알 부활";
            mTitle.text = title;
            mImagePanelTurn.gameObject.SetActive(mType == EContinueType.AddTurn);
            mImagePanelEgg.gameObject.SetActive(mType == EContinueType.ResurrectionEgg);

            // Appending string.Empty turns the number into its text.
            mGainCoin.text = gainCoin + string.Empty;
            mHoldingDimon.text = PlayerInfo.Instance.GetDimon() + string.Empty;
            mContinueType = type;
        }

        protected override void AfterAppear()
        {
            base.AfterAppear();
            if (mContinueType == EContinueType.ResurrectionEgg)
            {
                // Resurrection starts at a price of zero; each selected egg adds cDimonPrice in
                // OnEggClick.
                SetNeededDimonPrice(0);
                ReadyEgg();
            }
            else
            {
                SetNeededDimonPrice(cDimonPrice);
            }
            // Registering lets OnRefresh redraw the held dimon, for example after a store
            // purchase, while this popup is open.
            AppLogic.Instance.AddRefreshPage(this);
        }

        protected override void BeforeHide(string message)
        {
            AppLogic.Instance.RemoveRefreshPage(this);
            base.BeforeHide(message);
        }

        public override void OnRefresh()
        {
            base.OnRefresh();
            mHoldingDimon.text = PlayerInfo.Instance.GetDimon() + string.Empty;
        }

        void SetNeededDimonPrice(int price)
        {
            mNeededDimonPrice = price;
            mDimonPrice.text = mNeededDimonPrice + "개";
        }

        void IncreaseDimonPrice()
        {
            SetNeededDimonPrice(mNeededDimonPrice + cDimonPrice);
        }

        void DecreaseDimonPrice()
        {
            SetNeededDimonPrice(mNeededDimonPrice - cDimonPrice);
        }

        private void ReadyEgg()
        {
            EActorType[] choicedActor = PlayerInfo.Instance.GetChoicedActors();
            for (int i = 0; i < mEggBoxes.Length; i++)
            {
                mEggBoxes[i].Ready(choicedActor[i]);
                mEggSelected[i] = false;
                mSelectedImage[i].enabled = false;

                // The Button and its listener are added only the first time, so later appearances
                // reuse them and a click toggles an egg only once. The index copy gives each
                // lambda its own box number.
                if (!mEggBoxes[i].GetComponent<Button>())
                {
                    Button btn = mEggBoxes[i].gameObject.AddComponent<Button>();
                    int index = i;
                    btn.onClick.AddListener(() =>
                   {
                       OnEggClick(index);
                   });
                }
            }
        }

        private void OnEggClick(int index)
        {
            // The price follows the number of selected eggs. Selecting two costs 2 × 3 = 6, and
            // deselecting one drops it back to 3.
            mEggSelected[index] = !mEggSelected[index];
            mSelectedImage[index].enabled = mEggSelected[index];

            if (mEggSelected[index])
            {
                IncreaseDimonPrice();
            }
            else
            {
                DecreaseDimonPrice();
            }
        }

        protected override void OnClick(Button button)
        {
            base.OnClick(button);
            // ProcessingDimon runs only for the purchase button and deducts the price before the
            // mode is handled. In resurrection mode with no egg selected, the price is zero, so
            // the check passes and nothing is deducted; ContinueResEgg then shows a toast and
            // keeps the popup open.
            if (button.name.Equals("ButtonPurchase") && ProcessingDimon())
            {
                // 턴 추가
                if (mType == EContinueType.AddTurn)
                {
                    ContinueAddTurn();
                }
                // 알 부활
                else
                {
                    ContinueResEgg();
                }
            }
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);
            // Exit, cancel and the back key all end the game. A message not listed here causes no
            // listener call.
            switch (message)
            {
                case cExit:
                case cCancel:
                case cPreviouseKey:
                    mListener.FinishGame();
                    break;
                case cMsgTurn:
                    // The listener receives the fixed cDimonPrice, not mNeededDimonPrice.
                    mListener.AddTurn(cDimonPrice);
                    break;
                case cMsgEgg:
                    // The first pass counts the selected eggs to size the array. The second pass
                    // copies their actor types in box order, so selections [true, false, true]
                    // give the actors of boxes 0 and 2.
                    int count = 0;
                    for (int i = 0; i < mEggBoxes.Length; i++)
                    {
                        if (mEggSelected[i])
                        {
                            count++;
                        }
                    }
                    EActorType[] actor = new EActorType[count];
                    int j = 0;
                    for (int i = 0; i < mEggBoxes.Length; i++)
                    {
                        if (mEggSelected[i])
                        {
                            actor[j++] = mEggBoxes[i].GetActorType();
                        }
                    }
                    mListener.ResurrectionEgg(actor);
                    break;
            }
        }

        /// <summary>
        /// 다이몬 처리
        /// </summary>
        private bool ProcessingDimon()
        {
            // Holding exactly the price is enough to buy.
            bool enableBuy = (mNeededDimonPrice <= PlayerInfo.Instance.GetDimon());
            if (enableBuy)
            {
                PlayerInfo.Instance.DecreaseDimon(mNeededDimonPrice);
            }
            else
            {
                // The key passed as appData comes back in ReceiveMessage and identifies this
                // request.
                PpConfirm popup = ObjectPool.Instance.GetPopup(typeof(PpConfirm)) as PpConfirm;
                popup.SetData(this, "다이몬 추가", "다이몬이 부족합니다. 상점으로 이동하겠습니까?", cKeyBuyDimon);
                popup.OnShow();
            }
            return enableBuy;
        }

        private void ContinueAddTurn()
        {
            OnHide(cMsgTurn);
        }

        private void ContinueResEgg()
        {
            // A price of zero means no egg is selected.
            if (mNeededDimonPrice == 0)
            {
                ObjectPool.Instance.ShowToast("부활시킬 캐릭터를 선택하세요.");
            }
            else
            {
                OnHide(cMsgEgg);
            }
        }

        /// <summary>
        /// PpConfirm calls this after it hides. A declined dialog or a key other than cKeyBuyDimon
        /// does nothing; the buy key opens the store on its dimon tab.
        /// </summary>
        public void ReceiveMessage(object appData, bool confirm)
        {
            if (!confirm)
            {
                return;
            }
            if (appData != null && appData is string)
            {
                string key = appData as string;
                if (key.Equals(cKeyBuyDimon))
                {
                    // Go To Store
                    PpStore popup = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                    popup.SetTab(PpStore.StoreItemType.Dimon);
                    popup.OnShow();
                }
            }
        }
    }
}
