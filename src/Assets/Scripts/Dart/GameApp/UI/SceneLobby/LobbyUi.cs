/*
 * Lobby header component. Awake hooks every child button to OnClick, which uses SendMessage to
 * call the method named after the button. OnRefresh writes diamonds, coins, hearts and total
 * stars. When hearts are below AppLogic.cMaxFreeHeart, a coroutine shows the count with a
 * minutes:seconds countdown; mShowTimer keeps it to a single run and OnHide clears it. LobbyPage
 * calls OnShow, OnHide and OnRefresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class LobbyUi : MonoBehaviour
    {
        public Text mDimonText;
        public Text mCoinText;
        public Text mHeartText;
        public Text mStarCount;

        private readonly Dictionary<string, string> mButtonFunctions = new Dictionary<string, string>();

        private bool mDebug = false;
        private bool mShowTimer;

        private void Awake()
        {
            AppLogic.Instance.SetSizeDelta(transform);

            Button[] buttons = transform.GetComponentsInChildren<Button>();
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                // Drops runtime listeners already on the button before adding this handler.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    OnClick(button);
                });
            
                // Maps a button name to its handler by removing "Button" and prefixing "On", so
                // ButtonSendHeart maps to OnSendHeart. Names must be unique, since Add throws on a
                // duplicate key.
                mButtonFunctions.Add(button.name, "On" + button.name.Replace("Button", string.Empty));
            }
        }

        public void OnShow()
        {
            // Clearing the flag lets OnRefresh start a fresh countdown.
            mShowTimer = false;
            OnRefresh();
        }
        
        public void OnHide()
        {            
            // Lets a running countdown end at its next check.
            mShowTimer = false;
            mDebug = false;
        }

        public void OnRefresh()
        {
            mDimonText.text = PlayerInfo.Instance.GetDimon() + string.Empty;
            mCoinText.text = PlayerInfo.Instance.GetCoin() + string.Empty;

            mHeartText.text = AppLogic.Instance.GetHeartCount() + string.Empty;
            mStarCount.text = PlayerInfo.Instance.GetTotalStarCount() + string.Empty;

            // Starts the countdown only when hearts are below the free-heart maximum and no
            // countdown is running.
            if(AppLogic.Instance.GetHeartCount() < AppLogic.cMaxFreeHeart && false == mShowTimer)
            {
                mShowTimer = true;
                StartCoroutine(CoTimer());
            }
        }

        /// <summary>
        /// Refreshes twice a second until hearts reach the maximum or mShowTimer is cleared, then
        /// shows the plain count. With 125 seconds remaining and 3 hearts the label reads "3,
        /// 02:05".
        /// </summary>
        private IEnumerator CoTimer()
        {
            while(AppLogic.Instance.GetHeartCount() < AppLogic.cMaxFreeHeart && true == mShowTimer)
            {
                int minute = AppLogic.Instance.GetRemainSec() / 60;
                int second = AppLogic.Instance.GetRemainSec() % 60;
                mHeartText.text = AppLogic.Instance.GetHeartCount() + ", " + minute.ToString("D2") + ":" + second.ToString("D2");
                yield return new WaitForSeconds(0.5f);
            }
            mHeartText.text = AppLogic.Instance.GetHeartCount() + string.Empty;
        }

        private void OnDimon()
        {
            PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
            pp.SetTab(PpStore.StoreItemType.Dimon);
            pp.OnShow();
        }

        private void OnCoin()
        {
            PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
            pp.SetTab(PpStore.StoreItemType.Coin);
            pp.OnShow();
        }

        private void OnHeart()
        {
            PpStore pp = ObjectPool.Instance.GetPopup(typeof(PpStore)) as PpStore;
            pp.SetTab(PpStore.StoreItemType.Heart);
            pp.OnShow();
        }

        private void OnSendHeart()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpSendHeart));
        }
        
        private void OnInviteFriend()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpInviteFriend));
        }

        private void OnManageEgg()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpChoiceEgg));
        }

        private void OnMessageBox()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpMessageBox));
        }

        private void OnSetting()
        {
            ObjectPool.Instance.ShowPopup(typeof(PpSetting));
            mDebug = true;
        }

        public void OnClick(Button button)
        {
            // Calls the mapped method by name on this GameObject's components. The button must
            // have been registered in Awake, or the dictionary lookup throws.
            SendMessage(mButtonFunctions[button.name]);
        }
    }
}
