/*
 * A popup for buying bundles of one consumable item (hammer, lightning or broken clock) with
 * Dimon. SetItem fills mItemDatas, keyed by the three purchase buttons' names, with fixed bundles
 * of 3, 10 and 25 items for 10, 30 and 50 Dimon. It also sets the title, description, image and
 * button labels. A purchase click opens a PpConfirm popup, which carries either the bundle's
 * ItemData or, when Dimon is short, the cKeyBuyDimon key. ReceiveMessage then either spends Dimon
 * and adds items, or opens PpStore on its Dimon tab. Time is frozen while the popup is open, and
 * the bundle table is cleared on hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PpItemStore : PopupPage, IConfirmPopupListener
    {
        public Text mTitle;

        public Text mDimonCount;

        public Text mItemDescription;

        // 아이템 설명 이미지
        public Image mItemImageHammer;
        public Image mItemImageLightning;
        public Image mItemImageBrokenClock;

        // 아이템 구매 버튼
        public Button mButtonPurchase00;
        public Button mButtonPurchase01;
        public Button mButtonPurchase02;

        // 아이템 구매버튼의 텍스트
        public Text mTextButton3Dimon;
        public Text mTextButton10Dimon;
        public Text mTextButton25Dimon;

        // 아이템 구매버튼의 텍스트
        public Text mTextButton3ItemCount;
        public Text mTextButton10ItemCount;
        public Text mTextButton25ItemCount;

        /// <summary>
        /// Filled by SetItem and cleared in BeforeHide, so SetItem must run once per opening. A
        /// second call before a hide makes Dictionary.Add throw on the duplicate button key.
        /// </summary>
        private readonly Dictionary<string, ItemData> mItemDatas = new Dictionary<string, ItemData>();

        /// <summary>
        /// Marker passed as appData to the confirm popup for the not-enough-Dimon case;
        /// ReceiveMessage compares against it.
        /// </summary>
        const string cKeyBuyDimon = "BuyDimon";

        protected override void AfterAppear()
        {
            base.AfterAppear();

            AppLogic.Instance.AddRefreshPage(this);
            AppLogic.Instance.SetTimeScaleToZero();
        }

        protected override void BeforeHide(string message)
        {
            // Time is restored on every hide, because this popup has no path that keeps it frozen.
            AppLogic.Instance.SetTimeScaleToOne();
            AppLogic.Instance.RemoveRefreshPage(this);

            // Clearing here lets the next SetItem add the same three button keys again.
            mItemDatas.Clear();

            base.BeforeHide(message);
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            AppLogic.Instance.RefreshPage();
        }

        protected override void OnClick(Button button)
        {
            switch (button.name)
            {
                // Each purchase case looks up the bundle by the clicked button's name. A click
                // before SetItem finds no entry, and the dictionary indexer throws
                // KeyNotFoundException.
                case "ButtonPurchase00":
                {
                    PurchaseItem(mItemDatas[button.name]);
                    break;
                }

                case "ButtonPurchase01":
                {
                    PurchaseItem(mItemDatas[button.name]);

                    break;
                }

                case "ButtonPurchase02":
                {
                    PurchaseItem(mItemDatas[button.name]);

                    break;
                }

                // Any other button, such as exit, hides the popup and passes the button name as
                // the message.
                default:
                    OnHide(button.name);
                    break;
            }
        }

        /// <summary>
        /// No Dimon is spent here; spending happens only in ReceiveMessage after the player
        /// confirms. The check allows equality, so holding 30 Dimon permits the 10 and 30 bundles
        /// but not the 50 one.
        /// </summary>
        private void PurchaseItem(ItemData data)
        {
            int haveDimon = PlayerInfo.Instance.GetDimon();

            // 다이몬이 충분한지 조사하고 사용.
            if ((data.mDimonCount) <= haveDimon)
            { // true : 다이몬을 감소하고 아이템을 증가(Increase/Decrease)
                string message = data.mItemName + " 아이템 " + data.mItemCount + "개를\n 다이몬 " + data.mDimonCount + "개를 사용하여 구입하시겠습니까? ";

                // This page is passed as the listener, so the confirm result comes back to
                // ReceiveMessage with the ItemData as appData.
                PpConfirm ppConfirm = ObjectPool.Instance.GetPopup(typeof(PpConfirm)) as PpConfirm;
                ppConfirm.SetData(this, "아이템 구매", message, data);
                ppConfirm.OnShow();
            }
            else
            { // false : '다이몬은 n개가 부족하다' 컨펌 // '상점으로 이동한다( y / n )'
                PpConfirm ppConfirm = ObjectPool.Instance.GetPopup(typeof(PpConfirm)) as PpConfirm;
                // Passing the string key instead of an ItemData lets ReceiveMessage tell this case
                // apart from a purchase.
                ppConfirm.SetData(this, "다이몬 추가", "다이몬이 부족합니다. 상점으로 이동하겠습니까?", cKeyBuyDimon);
                ppConfirm.OnShow();
            }
        }

        #region About PopupPage

        public override void OnRefresh()
        {
            base.OnRefresh();

            // Concatenating with string.Empty turns the Dimon count into text.
            mDimonCount.text = string.Empty + PlayerInfo.Instance.GetDimon();
        }

        /// <summary>
        /// 아이템 구매 창에 창의 타입에 따라 정보를 할당해줍니다.
        /// </summary>
        /// <param name="item"></param>
        public void SetItem(EItemType item)
        {
            // 아이템과 개수, 다이몬을 연결해주는 딕셔너리
            mItemDatas.Add(mButtonPurchase00.name, new ItemData(item, 3, 10));
            // The bundles are 3 items for 10 Dimon, 10 for 30, and 25 for 50. The button labels
            // set at the end of this method repeat these numbers, so both places must change
            // together.
            mItemDatas.Add(mButtonPurchase01.name, new ItemData(item, 10, 30));
            mItemDatas.Add(mButtonPurchase02.name, new ItemData(item, 25, 50));

            // 텍스트 및 이미지 정보를 갱신하기 때문에 호출.
            OnRefresh();

            // item을 매개변수로 받은 값으로 아이템을 타이틀과 설명, 구매목록에 따라 데이터를 갱신.
            Miscellaneous.SetActive(mItemImageHammer.transform, false);
            Miscellaneous.SetActive(mItemImageLightning.transform, false);
            Miscellaneous.SetActive(mItemImageBrokenClock.transform, false);

            // All three images are hidden first, so only the one for the chosen type appears. Any
            // other type leaves every image hidden and the title and description unchanged.
            switch (item)
            {
                case EItemType.Hammer:
                    {
                        mTitle.text = "망치 구매";
                        mItemDescription.text = "망치로 귀찮은 장애물을\n없애주세요";
                        Miscellaneous.SetActive(mItemImageHammer.transform, true);
                    }
                    break;

                case EItemType.Lightning:
                    {
                        mTitle.text = "번개 구매";
                        mItemDescription.text = "번개로 몬스터를 혼내주세요";
                        Miscellaneous.SetActive(mItemImageLightning.transform, true);
                    }
                    break;

                case EItemType.BrokenClock:
                    {
                        mTitle.text = "시계 구매";
                        mItemDescription.text = "시계를 고장내세요";
                        Miscellaneous.SetActive(mItemImageBrokenClock.transform, true);
                    }
                    break;
            }

            // 아이템의 개수와 가격정보
            mTextButton3ItemCount.text = string.Empty + 3;
            mTextButton10ItemCount.text = string.Empty + 10;
            mTextButton25ItemCount.text = string.Empty + 25;

            mTextButton3Dimon.text = string.Empty + 10;
            mTextButton10Dimon.text = string.Empty + 30;
            mTextButton25Dimon.text = string.Empty + 50;
        }

        /// <summary>
        /// A cancelled confirm does nothing. An ItemData appData spends its Dimon, adds its items,
        /// hides with cExit and shows a toast. A string appData equal to cKeyBuyDimon opens the
        /// store instead.
        /// </summary>
        public void ReceiveMessage(object appData, bool confirm)
        {
            if (confirm == false)
            {
                return;
            }

            // 다이몬을 소모하고 아이템을 증가
            if (appData != null && appData is ItemData)
            {
                ItemData data = (ItemData)appData;

                Debug.Log("PpItemStore.ReceiveMessage data : " + data.mDimonCount + ", " + data.mItemCount);

                // The Dimon amount and item count come from the bundle captured when the confirm
                // popup was opened.
                PlayerInfo.Instance.DecreaseDimon(data.mDimonCount);
                PlayerInfo.Instance.IncreaseItem(data.mItemType, data.mItemCount);

                OnHide(cExit);

                ObjectPool.Instance.ShowToast(data.mItemName + " 아이템 " + data.mItemCount + "개 구매 완료 되었습니다. ", true);
            }
            // 다이몬 충전  및 이동
            else if (appData != null && appData is string)
            {
                string data = (string)appData;

                if (data.Equals(cKeyBuyDimon))
                {
                    PpStore ppStore = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
                    // The store is switched to its Dimon tab before it is shown.
                    ppStore.SetTab(PpStore.StoreItemType.Dimon);
                    ppStore.OnShow();
                }
            }
        }

        #endregion About PopupPage

        #region DataClass

        /// <summary>
        /// 아이템 구매에 필요한 데이터를 가지고 있음.
        /// 다이몬과 아이템의 종류, 개수는 변경이 없을것.
        /// </summary>
        public class ItemData
        {
            // 팝업에 노출하는 아이템의 이름
            public string mItemName;

            // 추가시킬 아이템의 정보
            public EItemType mItemType;

            // 추가시킬 아이템의 개수
            public int mItemCount;

            // 감소시킬 다이몬의 개수
            public int mDimonCount;

            /// <summary>
            /// The display name is worked out from the type by SelectName; confirm and toast
            /// messages use it.
            /// </summary>
            public ItemData(EItemType itemType, int itemCount, int dimonCount)
            {
                mItemName = SelectName(itemType);
                mItemType = itemType;
                mItemCount = itemCount;
                mDimonCount = dimonCount;
            }

            /// <summary>
            /// 팝업에 표시하는 아이템의 이름을 매개변수에 따라 할당.
            /// </summary>
            /// <param name="itemType"></param>
            /// <returns></returns>
            private string SelectName(EItemType itemType)
            {
                // A type outside the three handled cases gives an empty name.
                string itemName = string.Empty;

                switch (itemType)
                {
                    case EItemType.Hammer:
                        {
                            itemName = "망치";
                        }
                        break;

                    case EItemType.BrokenClock:
                        {
                            itemName = "고장난 시계";
                        }
                        break;

                    case EItemType.Lightning:
                        {
                            itemName = "번개";
                        }
                        break;
                }

                return itemName;
            }
        }

        #endregion DataClass
    }

}
