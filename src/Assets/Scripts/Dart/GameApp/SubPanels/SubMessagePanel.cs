/*
 * Lists received messages as rows and grants each message's reward on click. FillMessage reuses
 * the scene's template item as row 0, clones it for the other messages and positions each row
 * below the previous one. FlushMessage destroys the clones and empties the list. Each row calls
 * back into OnMessageClick, which adds a fixed amount of Dimon, coins or hearts and refreshes the
 * page.
 */
using Dart.GameApp;
using Dart.Social;
using Dart.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubMessagePanel : MonoBehaviour
    {


        readonly List<SubMessageScrollItem> mItemList = new List<SubMessageScrollItem>(32);

        public SubMessageScrollItem mScrollItem;

        public void FillMessage(List<Message> messageList)
        {
            // The template is always row 0, so FlushMessage must run before a second fill or the
            // template would be listed twice.
            mItemList.Add(mScrollItem);
            // An empty list hides the template and creates no rows.
            mScrollItem.gameObject.SetActive(0 < messageList.Count);

            RectTransform recttransform = mScrollItem.transform as RectTransform;
            float anchoredX = recttransform.anchoredPosition.x;
            float anchoredY = recttransform.anchoredPosition.y;
            float deltaHeight = recttransform.sizeDelta.y;
            for (int i = 1; i < messageList.Count; ++i)
            {
                SubMessageScrollItem cloneItem = Instantiate(mScrollItem.gameObject).GetComponent<SubMessageScrollItem>();
                // Clones go under this panel. SetParent keeps world scale, so the local scale is
                // reset to 1.
                cloneItem.transform.SetParent(transform);
                cloneItem.transform.localScale = Vector3.one;
                mItemList.Add(cloneItem);
            }

            for (int i = 0; i < messageList.Count; ++i)
            {
                // Rows are spaced by item height plus 10: with a 60-high item, row 3 sits 210
                // below the first.
                Vector2 position = new Vector2(anchoredX, anchoredY - (deltaHeight+10f) * i);
                mItemList[i].Set(this, messageList[i], i, position);
            }
        }

        public void FlushMessage()
        {
            // Starts at 1 so the template survives for the next fill.
            for (int i = 1; i < this.mItemList.Count; ++i)
            {
                Destroy(mItemList[i].gameObject);
            }
            mItemList.Clear();
        }

        public void OnMessageClick(SubMessageScrollItem item, Message message)
        {
            ObjectPool.Instance.ShowToast(message.mFrom.mName + "님 으로부터 " + message.mItemType + "을 받았습니다");
            // Fixed rewards: 10 Dimon, 100 coins or 1 heart. Other item types grant nothing but
            // still show the toast and refresh the page.
            switch (message.mItemType)
            {
                case EMessageItemType.Dimon:
                    PlayerInfo.Instance.IncreaseDimon(10);
                    break;
                case EMessageItemType.Coin:
                    PlayerInfo.Instance.IncreaseCoin(100);
                    break;
                case EMessageItemType.Heart:
                    PlayerInfo.Instance.IncreaseHeart(1);
                    break;
            }
            AppLogic.Instance.RefreshPage();
        }
    }

}
