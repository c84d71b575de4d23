/*
 * A slot-style bonus popup. It clones the mItemArea panel so there is one panel per sprite in
 * mItems, and before each appearance it deals the sprites to the panels in random order and lines
 * the panels up in a row. After appearing, it scrolls the row left in an eased spin. Any panel
 * that passes the left dead point is moved behind the last one, so the row cycles without end. A
 * short move back right ends the spin, then the panel centred on zero is logged and confetti is
 * shown. mIsSpin blocks clicks and the back key during a spin; Retry spins again, and hiding with
 * cConfirm enters the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Dart.GameApp;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PpSpecialBonus : PopupPage
    {
        /// <summary>
        /// Pairs a panel's RectTransform, which gets moved, with its child Image, which shows the
        /// item sprite.
        /// </summary>
        private class ItemPanel
        {
            public readonly RectTransform mItemPanel;
            private readonly Image mItemImage;

            public ItemPanel(RectTransform rt, Image i)
            {
                mItemPanel = rt;
                mItemImage = i;
            }

            public void SetItemImage(Sprite sprite)
            {
                mItemImage.sprite = sprite;
                mItemImage.SetNativeSize();
            }

            public float GetPositionX()
            {
                return mItemPanel.anchoredPosition.x;
            }

            public string GetItemName()
            {
                // The chosen item is identified by its sprite's asset name.
                return mItemImage.sprite.name;
            }

        } // end ItemPanel

        //아이템 등의 이미지를 Panel에 채움.
        public Sprite[] mItems;

        // 아이템이 나오는 배경.. 3개일 경우 사이즈 768로 딱 맞음.
        public Image mItemArea;

        /// <summary>
        /// Full row width: n panels plus n-1 gaps.
        /// </summary>
        private float mTotalItemWidth;
        private float mItemAreaWidth;
        /// <summary>
        /// Half the row width left of zero; a panel whose x reaches it is moved to the right end.
        /// </summary>
        private float mDeadPoint;
        private int mPanelCount;

        private const float cGap = 20f;

        private List<ItemPanel> mItemPanels;

        private bool mIsSpin = false;

        protected override void Awake()
        {
            base.Awake();

            // One panel per sprite. mItems must not be empty, because MakeItemPanel writes index
            // 0.
            mPanelCount = mItems.Length;

            mItemPanels = new List<ItemPanel>(mPanelCount);

            MakeItemPanel();
        }

        private void MakeItemPanel()
        {
            var itemAreas = new Image[mPanelCount];

            mItemAreaWidth = mItemArea.rectTransform.sizeDelta.x;
            // For example, a width of 768 and 3 panels give 3*768 + 2*20 = 2344, so the dead point
            // is -1172.
            mTotalItemWidth = mItemAreaWidth * mPanelCount + cGap * (mPanelCount - 1);
            mDeadPoint = -mTotalItemWidth / 2f;

            itemAreas[0] = mItemArea;

            for (int i = 1; i < mPanelCount; ++i)
            {
                // The original mItemArea serves as panel 0. The clones are given its parent, so
                // they are positioned in the same space.
                GameObject go = Instantiate<GameObject>(mItemArea.gameObject);

                itemAreas[i] = go.GetComponent<Image>();
                itemAreas[i].transform.SetParent(mItemArea.transform.parent);
            }

            for (int i = 0; i < mPanelCount; ++i)
            {
                // Every panel needs a child named "Item" that holds an Image.
                Image itemImage = itemAreas[i].transform.Find("Item").GetComponent<Image>();

                mItemPanels.Add(new ItemPanel(itemAreas[i].rectTransform, itemImage));
            }
        }

        protected override void BeforeAppear()
        {
            base.BeforeAppear();

            FillImageToPanel();

            ArrangeItemArea();
        }

        protected override void AfterAppear()
        {
            base.AfterAppear();

            StartCoroutine(CoRotation(0.6f));
        }

        /// <summary>
        /// 원본 리스트가 랜덤으로 랜덤값을 사용해 새로운 리스트에 할당하고
        /// 새로운 리스트의 값을 인덱스로 접근하여 개별 패널에 이미지 할당.
        /// </summary>
        private void FillImageToPanel()
        {
            int count = mItems.Length;
            List<int> goal = new List<int>();

            for (int i = 0; i < count; ++i)
            {
                goal.Add(i);
            }

            int panelIndex = 0;

            while (0 < goal.Count)
            {
                // With int arguments, Random.Range excludes the maximum, so randomIndex is always
                // a valid position in goal.
                int randomIndex = Random.Range(0, goal.Count);
                int need = goal.GetAndRemoveAt(randomIndex);

                mItemPanels[panelIndex++].SetItemImage(mItems[need]);
            }
        }

        /// <summary>
        /// 0, 1, 2가 있을때 각 위치로 이동시킴.
        /// 중간 1이 중앙에 있어야 하기 때문에 전체 이동값에서 아이템 하나 단위의 절반 사이즈를 제외시킨 다음 이동시킴.
        /// sizeDelata = 640(map size) / 사이즈 768, 위치 -512로 지정됨.(1이 중간에 오려면 -256)
        /// </summary>
        private void ArrangeItemArea()
        {
            // For example, a width of 768 with 3 panels places them at x = -788, 0 and 788. This
            // puts panel 1 at zero, which is where PostProcessing looks for the middle.
            float initialStartX = -cGap - mItemAreaWidth;

            for (int i = 0; i < mPanelCount; ++i)
            {
                mItemPanels[i].mItemPanel.anchoredPosition = new Vector2(initialStartX, 0);

                initialStartX += (mItemAreaWidth + cGap);
            }
        }

        private IEnumerator CoRotation(float waitTime)
        {
            // Set before the delay, so clicks and the back key are blocked from the start.
            mIsSpin = true;

            yield return new WaitForSeconds(waitTime);

            // The int overload of Random.Range excludes its maximum, so this yields 35 to 45
            // steps.
            float movingStep = Random.Range(35, 46); // 랜덤 씬에 있는 구조에 따라 변경을 하기 때문에 , 임의로 정하시면 됩니다. , 35~46 단계 이동.
            // For example, a width of 768 and 40 steps give 788*40 + 10 = 31530. The extra 10 is
            // taken back by the second loop.
            float distance = (mItemAreaWidth + cGap) * movingStep + 10; // 가로 크기 + 간격 * 이동단계 + 여유분(10).
            float percentage = 0;
            // For example, 40 steps last 40/7 + 2, about 7.71 seconds.
            float totalDuration = movingStep / 7f + 2; // 1초에 7칸을 이동하여 시간에 맞추어짐.
            float beforeEasingResult = 0;

            // Each frame moves the row by the change in the eased distance, so the total movement
            // follows the easing curve.
            while (percentage <= 1f)
            {
                yield return null; // 1프레임 건너 뜀.

                percentage += Time.smoothDeltaTime / totalDuration;

                float easingResult = Easing.EaseOutCirc(0, distance, percentage);
                float delta = easingResult - beforeEasingResult;

                MovePanel(-delta);
                // Recycling right after each move keeps the row filled as panels leave on the
                // left.
                SwapPanel();

                beforeEasingResult = easingResult;
            }

            percentage = beforeEasingResult = 0;

            // The second phase moves the row right over about 0.1 seconds. Mathf.Lerp clamps at
            // 10, so the total is exactly the 10 overshoot, and the panels end on whole-step
            // positions.
            while (percentage <= 1)
            {
                yield return null; // 1프레임 건너 뜀.

                percentage += Time.smoothDeltaTime / 0.1f;

                float easingResult = Mathf.Lerp(0, 10, percentage);
                float delta = easingResult - beforeEasingResult;

                MovePanel(delta);

                beforeEasingResult = easingResult;
            }

            PostProcessing();
            mIsSpin = false;
        }

        private void MovePanel(float x)
        {
            for (int i = 0; i < mPanelCount; ++i)
            {
                Vector2 pos = mItemPanels[i].mItemPanel.anchoredPosition;

                pos.x += x;

                mItemPanels[i].mItemPanel.anchoredPosition = pos;
            }
        }

        /// <summary>
        /// deadPoint : 화면의 노출 제한 범위 (-512)
        /// 화면 범위를 초과하는 패널이 존재하면 리스트 가장 마지막에서 
        /// panel의 변경, 위치정보 동기화, 리스트의 추가를 해준 다음 리턴.
        /// </summary>
        private void SwapPanel()
        {
            // Only the first panel is checked on each pass, and the loop stops at the first panel
            // still right of the dead point. Several panels can therefore be recycled in one frame
            // after a large step.
            for (int i = 0; i < mItemPanels.Count; ++i)
            {
                Vector2 pos = mItemPanels[0].mItemPanel.anchoredPosition;

                if (pos.x <= mDeadPoint)
                {
                    ItemPanel swapping = mItemPanels.GetFirstAndRemove();
                    // Read after the removal, so this is the rightmost remaining panel.
                    ItemPanel last = mItemPanels[mItemPanels.Count - 1];

                    // Placing it one step right of the last panel keeps the spacing equal.
                    pos.x = last.mItemPanel.anchoredPosition.x + mItemAreaWidth + cGap;
                    swapping.mItemPanel.anchoredPosition = pos;

                    mItemPanels.Add(swapping);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A panel whose x lies strictly within half a width of zero is the centred one, and its
        /// sprite name is logged.
        /// </summary>
        private void PostProcessing()
        {
            for (int i = 0; i < mPanelCount; ++i)
            {
                float left = -(mItemAreaWidth / 2);
                float right = mItemAreaWidth / 2;
                float x = mItemPanels[i].GetPositionX();

                if (left < x && x < right)
                {
                    Debug.Log(mItemPanels[i].GetItemName());
                }
            }

            ShowConffeti();
        }

        private void ShowConffeti()
        {
            // 왼쪽에서 오른쪽으로 컨페티
            EffectManager.ShowEffect(EEffectType.ConfettiBurstLR, null, new Vector3(Helper.mLeft, 0, -3));

            // 오른쪽에서 왼쪽으로 컨페티
            EffectManager.ShowEffect(EEffectType.ConfettiBurstRL, null, new Vector3(Helper.mRight, 0, 3));
        }

        /// <summary>
        /// Clicks are ignored during a spin. Otherwise the base handles the button first, and Retry
        /// starts a spin with no delay.
        /// </summary>
        protected override void OnClick(Button button)
        {
            if (mIsSpin == true)
            {
                return;
            }


            base.OnClick(button);

            if (button.name.Equals("ButtonRetry"))
            {
                StartCoroutine(CoRotation(0));
            }
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            // Only the confirm message starts the game.
            if (message.Equals(PopupPage.cConfirm))
            {
                AppLogic.Instance.GoGame();
            }
        }

        /// <summary>
        /// The back key does nothing while a spin is running.
        /// </summary>
        public override void OnPreviousKey()
        {
            if (mIsSpin == false)
            {
                base.OnPreviousKey();
            }
        }
    }
}
