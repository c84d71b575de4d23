/*
 * A gate lock popup. It stores a navigation order, logs it before appearing, and hides with the
 * confirm message when confirm is pressed.
 */
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpGateLock : PopupPage
    {
        public Text mDescription;
        int mStarCount;                 // 현재 보유 별 갯수
        int mRequiredCount;             // 유지 해야할 별 갯수
        int mNavigationOrder;

        public void SetNavigationOrder(int navigationOrder)
        {
            mNavigationOrder = navigationOrder;
        }

        protected override void BeforeAppear()
        {

            Debug.Log("NavigationOrder " + mNavigationOrder);
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);
        }

        protected override void OnButtonConfirm()
        {
            // AfterHide then performs only the base handling for this message.
            OnHide(cConfirm);
        }
    }
}
