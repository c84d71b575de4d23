/*
 * Lets the player choose three actors for three egg slots. Awake lays out one scroll item per team
 * actor in a horizontal row. Before each appearance, the saved choice from PlayerInfo fills the
 * slots and turns on their deselect buttons. Deselecting a slot empties its egg box and sets the
 * matching scroll item back to selectable. ChoiceActor fills the first empty slot. Confirm saves
 * only when all three slots are filled; it then refreshes the page and hides with the confirm
 * message.
 */
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpChoiceEgg : PopupPage
    {
        private const int cChoicedActorCount = 3;

        public EggBox[] mEggBoxes;
        public UIButton[] mDeSelectButtons;

        public RectTransform mScrollPanel;
        public SubChoiceEggScrollItem mOrgScrollItem;
        private SubChoiceEggScrollItem[] mScrollItems;

        private EActorType[] mChoicedActors;
        /// <summary>
        /// True while a slot holds an actor. ChoiceActor fills the first false slot, and
        /// IsEnableSave needs all three to be true.
        /// </summary>
        private readonly bool[] mChoiced = new bool[cChoicedActorCount];

        #region Override Methods
        protected override void Awake()
        {
            base.Awake();
            MakeScrollItem();
        }

        protected override void BeforeAppear()
        {
            base.BeforeAppear();
            ReadyChoicedActor();
            for (int i = 0; i < mScrollItems.Length; ++i)
            {
                mScrollItems[i].BeforeAppear();
            }
        }
        #endregion

        /// <summary>
        /// 이미 선택되었던 캐릭터를 준비한다.
        /// </summary>
        void ReadyChoicedActor()
        {
            mChoicedActors = PlayerInfo.Instance.GetChoicedActors();
            for (int i = 0; i < cChoicedActorCount; i++)
            {
                mChoiced[i] = true;
                mEggBoxes[i].Ready(mChoicedActors[i]);
                // A for-loop variable is shared by every lambda that captures it, so each listener
                // captures this per-iteration copy instead.
                int tag = i;
                mDeSelectButtons[tag].IntTag = tag;
                mDeSelectButtons[tag].gameObject.SetActive(true);
                // Clearing the listeners first stops repeated appearances from stacking duplicate
                // handlers on the same button.
                mDeSelectButtons[tag].onClick.RemoveAllListeners();
                mDeSelectButtons[tag].onClick.AddListener(() =>
                {
                    OnDeselectEggClicked(mDeSelectButtons[tag]);
                });
            }
        }

        protected override void OnButtonConfirm()
        {
            if (IsEnableSave())
            {
                // GetChoicedActor hands back the mChoicedActors field itself, which ChoiceActor
                // edited in place.
                EActorType[] actor = GetChoicedActor();
                PlayerInfo.Instance.SetChoicedActors(actor);
                AppLogic.Instance.RefreshPage();
                OnHide(cConfirm);
            }
            else
            {
                ObjectPool.Instance.ShowToast("세개의 알이 선택되어야 합니다!");
            }
        }

        public void OnDeselectEggClicked(UIButton b)
        {
            int tag = b.IntTag;
            // The guard makes a click on a slot that is already cleared do nothing.
            if (mChoiced[tag])
            {
                mChoiced[tag] = false;
                mEggBoxes[tag].Remove();
                EActorType type = mChoicedActors[tag];
                // Scroll items are indexed by actor type value, which matches MakeScrollItem
                // giving item i the type (EActorType)i.
                mScrollItems[(int)type].ChangeToSelect();
                b.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 스크롤 아이템을 만든다.
        /// </summary>
        void MakeScrollItem()
        {
            int count = EActorTypeInfo.GetZalronixTeamCount();
            mScrollItems = new SubChoiceEggScrollItem[count];
            // Default Game Object
            RectTransform item = mOrgScrollItem.transform as RectTransform;
            float itemY = item.anchoredPosition.y;
            float itemWidth = item.sizeDelta.x;
            // The row is count items with 10-unit gaps between them and no trailing gap. For
            // example, 5 items of width 100 give 5 × 110 - 10 = 540.
            float panelWidth = (itemWidth + 10f) * count - 10f;
            // Make Object
            mScrollItems[0] = mOrgScrollItem;
            // The item placed in the scene is reused as element 0, so only count - 1 clones are
            // made.
            for (int i = 1; i < count; i++)
            {
                GameObject obj = Instantiate<GameObject>(mOrgScrollItem.gameObject);
                mScrollItems[i] = obj.GetComponent<SubChoiceEggScrollItem>();
            }
            // Setting
            for (int i = 0; i < count; i++)
            {
                mScrollItems[i].SetActor(this, (EActorType)i, AppLogic.Instance.mZalronixTeamTextures[i]);
                RectTransform itemRect = mScrollItems[i].transform as RectTransform;
                itemRect.SetParent(item.parent);
                // This centers the row on x = 0. With panelWidth 540 and width 100, item 0 lands
                // at -270 + 50 = -220 and item 4 at -220 + 440 = 220.
                float itemX = (-panelWidth / 2f + itemWidth / 2) + (itemWidth + 10f) * i;
                itemRect.anchoredPosition = new Vector2(itemX, itemY);
            }
            // The scroll panel width keeps the trailing gap, so the example above gives 550, 10
            // more than the row.
            mScrollPanel.sizeDelta = new Vector2((itemWidth + 10f) * count, mScrollPanel.sizeDelta.y);
        }

        /// <summary>
        /// Returns false and changes nothing when all three slots are already full.
        /// </summary>
        public bool ChoiceActor(EActorType actor)
        {
            for (int i = 0; i < mChoiced.Length; ++i)
            {
                if (mChoiced[i] == false)
                {
                    mChoiced[i] = true;
                    mChoicedActors[i] = actor;
                    mEggBoxes[i].Ready(actor);
                    mDeSelectButtons[i].gameObject.SetActive(true);
                    return true;
                }
            }
            return false;
        }

        private bool IsEnableSave()
        {
            for (int i = 0; i < mChoiced.Length; ++i)
            {
                if (mChoiced[i] == false)
                {
                    return false;
                }
            }
            return true;
        }

        private EActorType[] GetChoicedActor()
        {
            return mChoicedActors;
        }
    }
}
