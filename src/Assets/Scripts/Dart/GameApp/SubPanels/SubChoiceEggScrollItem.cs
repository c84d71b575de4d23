/*
 * A row in the egg choice list that shows an actor's egg box, stats and price, plus one of three
 * buttons: Selected when the actor is chosen, Select when it is owned, and Purchase otherwise.
 * SetActor binds the row to an actor and its PpChoiceEgg, and BeforeAppear rewires the buttons and
 * refreshes the display. Buying goes through a confirm popup whose answer comes back to
 * ReceiveMessage, which checks and spends Dimon before granting the actor.
 */
using Dart.GameApp;
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubChoiceEggScrollItem : MonoBehaviour, IConfirmPopupListener
    {
        PpChoiceEgg mChoicedEgg;
        EActorType mActor;
        public EggBox mEggBox;
        public UIButton mInfoButton;
        public Text mDescription;
        public UIButton mSelected;
        public UIButton mSelect;
        public UIButton mPurhcase;
        public Text mPrice;

        /// <summary>
        /// Price in Dimon per actor, indexed by the actor type's integer value; for example, value
        /// 4 costs 15 and value 1 costs 0. Values above 7 fall outside the table.
        /// </summary>
        public static int[] mIntPrice = new int[8] { 10, 0, 10, 10, 15, 15, 20, 25 };

        public void BeforeAppear()
        {
            mSelected.enabled = false;

            // Removing all listeners first keeps repeated BeforeAppear calls from stacking
            // duplicate handlers.
            mInfoButton.onClick.RemoveAllListeners();
            mInfoButton.onClick.AddListener(OnInfoButton);

            mSelect.onClick.RemoveAllListeners();
            mSelect.onClick.AddListener(OnSelectButton);

            mPurhcase.onClick.RemoveAllListeners();
            mPurhcase.onClick.AddListener(OnPurchaseButton);

            // Uses the mActor set by SetActor, so SetActor must run first.
            this.mEggBox.Ready(mActor);
            this.CheckSelect(mActor);


            this.mPrice.text = "" + mIntPrice[(int)mActor];
        }

        void OnInfoButton()
        {
            var popup = ObjectPool.Instance.GetPopup(typeof(PpEggDetail)) as PpEggDetail;
            popup.SetActor(this.mActor);
            popup.OnShow();
        }

        void OnSelectButton()
        {
            // ChoiceActor returns whether the actor ends up chosen, and the Selected and Select
            // buttons swap to match.
            bool selected = mChoicedEgg.ChoiceActor(mActor);

            this.SetButtonVisible(this.mSelected, selected);
            this.SetButtonVisible(this.mSelect, !selected);
        }

        void OnPurchaseButton()
        {
            string message = string.Format("다이몬 {0}개를 이용하여 캐릭터를 구매하시겠습니까?", mIntPrice[(int)mActor]);
            // This row is the popup listener, so the answer arrives in ReceiveMessage with null
            // app data.
            ObjectPool.Instance.ShowConfirmPopup(this, "캐릭터 구매", message, null);
        }

        public void SetActor(PpChoiceEgg ppChoice, EActorType actor, Texture texture)
        {
            mActor = actor;
            mChoicedEgg = ppChoice;

            this.mEggBox.Ready(actor);

            this.FillDescription(actor);

            this.CheckSelect(mActor);
        }

        void FillDescription(EActorType actor)
        {
            int level = PlayerInfo.Instance.GetLevel(actor);
            string skillName = Language.GetActorSkillName(actor);
            // The stat arrays are indexed by level, so each actor's arrays must cover every level
            // it can reach.
            int power = DataManager.ZalronixTeamInfo.mActorPowers[(int)actor].mAttack[level];
            int health = DataManager.ZalronixTeamInfo.mActorPowers[(int)actor].mHealth[level];

            this.mDescription.text = "스킬 : " + skillName + "\n" + "공격력 : " + power + "\n" + "체력 : " + health;
        }

        void CheckSelect(EActorType actor)
        {
            // Chosen wins over owned: a chosen actor shows only Selected and hides both Select and
            // Purchase.
            bool selected = PlayerInfo.Instance.IsChoicedActor(actor);
            this.SetButtonVisible(this.mSelected, selected);

            if (selected)
            {
                this.SetButtonVisible(this.mSelect, false);
                this.SetButtonVisible(this.mPurhcase, false);
            }
            else
            {
                var isOwn = PlayerInfo.Instance.IsOwnedActor(actor);
                this.SetButtonVisible(this.mSelect, isOwn);
                this.SetButtonVisible(this.mPurhcase, !isOwn);
            }
        }

        void SetButtonVisible(UIButton b, bool visible)
        {
            // Visibility is controlled by the GameObject's active state, not the component's
            // enabled flag.
            b.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Forces the owned-but-not-chosen look without consulting PlayerInfo.
        /// </summary>
        public void ChangeToSelect()
        {
            this.SetButtonVisible(this.mSelected, false);
            this.SetButtonVisible(this.mSelect, true);
            this.SetButtonVisible(this.mPurhcase, false);
        }

        /// <summary>
        /// Forces the chosen look without consulting PlayerInfo.
        /// </summary>
        public void ChangeToSelected()
        {
            this.SetButtonVisible(this.mSelected, true);
            this.SetButtonVisible(this.mSelect, false);
            this.SetButtonVisible(this.mPurhcase, false);
        }

        public void ReceiveMessage(object appData, bool confirm)
        {
            // A cancelled popup changes nothing.
            if (confirm)
            {
                Debug.Log("Actor : " + mIntPrice[(int)mActor] + ", DimonCount : " + PlayerInfo.Instance.GetDimon());
                // The actor is affordable when the price does not exceed the balance: price 15
                // with 20 Dimon leaves 5, while price 15 with 10 Dimon shows the shortage toast.
                if (mIntPrice[(int)mActor] <= PlayerInfo.Instance.GetDimon())
                {
                    // Ownership is granted before the Dimon is deducted; the row then switches to
                    // Select and the page is refreshed.
                    PlayerInfo.Instance.AddOwnActor(mActor);
                    PlayerInfo.Instance.DecreaseDimon(mIntPrice[(int)mActor]);
                    ObjectPool.Instance.ShowToast("캐릭터를 구매 하였습니다.");
                    this.SetButtonVisible(this.mSelect, true);
                    this.SetButtonVisible(this.mPurhcase, false);

                    AppLogic.Instance.RefreshPage();
                }
                else
                {
                    ObjectPool.Instance.ShowToast("다이몬이 부족합니다.");
                }
            }
        }
    }
}
