/*
 * The heart shop panel. Buttons 0 to 2 pass their index to OnPurchaseClick, which either requests
 * a heart from a friend or buys hearts with Dimon. Button 3 runs a UniRx command that shows a
 * rewarded ad. A purchase checks the Dimon balance, adds hearts, deducts Dimon and refreshes the
 * page.
 */
using Dart.GameApp;
using Dart.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Dart.GameApp
{
    public class SubHeart : MonoBehaviour, IConfirmPopupListener
    {
        public Button[] mButtons;

        void Start()
        {
            for (int i = 0; i < 3; ++i)
            {
                int index = i;
                this.mButtons[i].onClick.RemoveAllListeners();
                this.mButtons[i].onClick.AddListener(() => this.OnPurchaseClick(index));
            }

            // While the command's returned observable is still running, BindTo keeps button 3
            // non-interactable, so the 3-second timer blocks repeated ad requests.
            AsyncReactiveCommand command = new AsyncReactiveCommand();
            command.Subscribe(_ =>
            {
                Debug.Log("Command.Subscribe =====> ");
                GoogleAdmobImpl.Instance.ShowRewardAd(AdRewardType.Heart);

                return Observable.Timer(TimeSpan.FromSeconds(3)).AsUnitObservable();
            });

            command.BindTo( this.mButtons[3]);
            
        }

        void OnPurchaseClick(int index)
        {
            Debug.Log("Index: " + index);
            // Index 1 buys 20 hearts for 15 Dimon, and index 2 buys 5 hearts for 5 Dimon.
            switch (index)
            {
                case 0:
                    this.RequestHeartToFriend();
                    break;
                case 1:
                    this.BuyHeart(20, 15);
                    break;
                case 2:
                    this.BuyHeart(5, 5);
                    break;
                case 3:

                    break;
            }
        }

        void RequestHeartToFriend()
        {
        }

        void BuyHeart(int heartCount, int dimonCount)
        {
            int totalDimon = PlayerInfo.Instance.GetDimon();
            
            // A balance equal to the cost is enough: 15 Dimon buys the 20-heart pack and leaves 0.
            if (dimonCount <= totalDimon)
            {
                // Hearts are added through AppLogic's event path before the Dimon is deducted.
                AppLogic.Instance.IncreaseHeartByEvent(heartCount);
                PlayerInfo.Instance.DecreaseDimon(dimonCount);
                ObjectPool.Instance.ShowToast("하트 " + heartCount + "개를 구매 하였습니다.");

                AppLogic.Instance.RefreshPage();
            }
            else
            {
                ObjectPool.Instance.ShowToast("다이몬이 부족합니다.");
            }
        }

        public void ReceiveMessage(object appData, bool confirm)
        {
            if (!confirm)
                return;


        }
    }
}
