/*
 * A paged potion shop popup that takes coins. The left and right navigation buttons cycle through
 * mItems, showing one item at a time and keeping the page indicator in sync. While the popup is
 * open it is registered for AppLogic refreshes and game time is frozen, and its labels show the
 * purchase count against the maximum and the coin balance. A purchase checks the count cap,
 * GameStatus.IsCanUsePotion and the coin balance, then takes the coins, stores the potion type in
 * AppLogic.CurrentPurchasePotion and hides. mPurchaseOk decides whether time stays frozen on hide,
 * and the listener given to SetData is told the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PpItemShop : PopupPage, IConfirmPopupListener
    {
        [SerializeField]
        private PageControl mPageControl;

        [SerializeField]
        private GameObject[] mItems;

        [SerializeField]
        private Text mBuyCount;

        [SerializeField]
        private Text mHasCoin;

        /// <summary>
        /// Index of the visible entry in mItems. MoveLeft and MoveRight wrap it so it stays within
        /// 0..mItems.Length-1.
        /// </summary>
        private int mIndex = 0;

        /// <summary>
        /// Becomes true only after a successful purchase. It is reset in AfterAppear and read in
        /// BeforeHide.
        /// </summary>
        private bool mPurchaseOk = false;

        private const string cBuyCountFormat = "누적 구매 횟수({0}/{1})";

        private const string cHasCoinFormat = "{0}";

        /// <summary>
        /// Set through SetData. PurchasePotionByCoin calls it on every purchase click, so SetData
        /// must be called before the popup can be used.
        /// </summary>
        private IConfirmPopupListener mListener;

        public void SetData(IConfirmPopupListener listener)
        {
            mListener = listener;
        }

        protected void Start()
        {
            // The indicator is fixed at five pages, whatever the length of mItems.
            mPageControl.SetNumberOfPages(5);
            mPageControl.SetCurrentPage(mIndex);

            DisableAllItems();
            EnableCurrentItem();

            for (int i = 0; i < mItems.Length; ++i)
            {
                Potion item = mItems[i].GetComponent<Potion>();
            }
        }

        protected override void AfterAppear()
        {
            base.AfterAppear();

            mPurchaseOk = false;

            AppLogic.Instance.AddRefreshPage(this);
            AppLogic.Instance.SetTimeScaleToZero();

            RefreshBuyCountText();
            RefreshHasCoinText();

            // Clears the last purchase, so anything that reads CurrentPurchasePotion sees None
            // unless this opening buys a potion.
            AppLogic.Instance.CurrentPurchasePotion = EPotionType.None;
        }

        protected override void BeforeHide(string message)
        {
            // After a successful purchase, time stays frozen past the hide; otherwise normal speed
            // comes back.
            if (mPurchaseOk == true)
            {
                AppLogic.Instance.SetTimeScaleToZero();
            }
            else
            {
                AppLogic.Instance.SetTimeScaleToOne();
            }

            AppLogic.Instance.RemoveRefreshPage(this);

            base.BeforeHide(message);
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            // Runs after this page has left the refresh list, so the remaining registered pages
            // pick up the new coin and count values.
            AppLogic.Instance.RefreshPage();
        }

        protected override void OnClick(Button button)
        {
            switch (button.name)
            {
                // The button's GameObject name picks the action; the ButtonPurchase01 and
                // ButtonPurchase02 cases do nothing.
                case PopupPage.cExit:
                    {
                        OnHide(button.name);
                        break;
                    }

                case "ButtonPurchase01":
                    {
                        break;
                    }

                case "ButtonPurchase02":
                    {
                        break;
                    }

                case "<NaviButton":
                    {
                        Debug.Log("<<<< Press LeftButton");
                        MoveLeft();
                        break;
                    }

                case ">NaviButton":
                    {
                        Debug.Log(">>>> Press RightButton");

                        MoveRight();
                        break;
                    }

                case "PurchaseButton":
                    {
                        Debug.Log("PurchaseButton");

                        PurchasePotionByCoin();
                        break;
                    }
            }
        }

        /// <summary>
        /// There are four outcomes. If the count equals the maximum, the result is false. If
        /// potions can't be used, or coins are short, nothing is bought and pages are refreshed.
        /// Otherwise the purchase goes through and the popup hides with true. For example, 120
        /// coins and a 100-coin potion leave 20 coins and raise the count by 1. The listener is
        /// called in every branch.
        /// </summary>
        private void PurchasePotionByCoin()
        {
            // 구매 횟수보다 같을때 종료.
            if (PlayerInfo.Instance.GetMaxPotionPurchaseCount() == PlayerInfo.Instance.GetPotionPurchaseCount())
            {
                mPurchaseOk = false;
            }
            else
            {
                // When this check fails, nothing is charged and mPurchaseOk keeps its previous
                // value.
                if (GameStatus.IsCanUsePotion() == true)
                {
                    Potion item = mItems[mIndex].GetComponent<Potion>();
                    int requireCoin = item.GetCoin();

                    //보유한 코인이 낮을때 종료
                    if (PlayerInfo.Instance.GetCoin() < requireCoin)
                    {
                        mPurchaseOk = false;
                    }
                    else
                    {
                        // The count and the coins are both updated before the hide, so the labels
                        // drawn by any refresh already show the new values.
                        PlayerInfo.Instance.IncreasePotionPurchaseCount(1);

                        PlayerInfo.Instance.DecreaseCoin(requireCoin);

                        Debug.Log("Purchase Potion : " + item.GetPotionType());

                        // 물약 노출에 물약 구매한 물약 번호 할당.
                        AppLogic.Instance.CurrentPurchasePotion = item.GetPotionType();

                        // Must be set before OnHide, because BeforeHide reads it to decide whether
                        // time stays frozen.
                        mPurchaseOk = true;

                        // 구매하고 상점 종료.
                        OnHide("PpItemShop");
                    }
                }

                // Refreshes every registered page so the coin and count labels follow any change.
                AppLogic.Instance.RefreshPage();
            }

            mListener.ReceiveMessage("PpItemShop", mPurchaseOk);
        }

        #region About PopupPage

        public override void OnRefresh()
        {
            base.OnRefresh();

            RefreshBuyCountText();
            RefreshHasCoinText();
        }

        private void RefreshBuyCountText()
        {
            mBuyCount.text = string.Format(cBuyCountFormat, PlayerInfo.Instance.GetPotionPurchaseCount(), PlayerInfo.Instance.GetMaxPotionPurchaseCount());
        }

        private void RefreshHasCoinText()
        {
            mHasCoin.text = string.Format(cHasCoinFormat, PlayerInfo.Instance.GetCoin());
        }

        #endregion About PopupPage

        #region Privates

        /// <summary>
        /// Steps back and wraps from the first item to the last; with 5 items, index 0 becomes 4.
        /// </summary>
        private void MoveLeft()
        {
            mIndex -= 1;

            if (mIndex == -1)
            {
                mIndex = mItems.Length - 1;
            }

            DisableAllItems();
            EnableCurrentItem();

            mPageControl.SetCurrentPage(mIndex);
        }

        /// <summary>
        /// Steps forward and wraps from the last item to the first; with 5 items, index 4 becomes
        /// 0.
        /// </summary>
        private void MoveRight()
        {
            mIndex += 1;

            if (mIndex == mItems.Length)
            {
                mIndex = 0;
            }

            DisableAllItems();
            EnableCurrentItem();

            mPageControl.SetCurrentPage(mIndex);
        }

        /// <summary>
        /// Every item is hidden first, so exactly one stays active after EnableCurrentItem.
        /// </summary>
        private void DisableAllItems()
        {
            for (int i = 0; i < mItems.Length; ++i)
            {
                mItems[i].SetActive(false);
            }
        }

        private void EnableCurrentItem()
        {
            mItems[mIndex].SetActive(true);
        }

        #endregion Privates

        /// <summary>
        /// Confirm-popup callback; it only writes a log line.
        /// </summary>
        public void ReceiveMessage(object appData, bool confirm)
        {
            Debug.Log("PpItemShop.ReceiveMessage =====> ");
        }
    }

}
