/*
 * Gate-lock map button in the challenge state; clicking it opens the gate-lock popup for its
 * navigation order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class GateLockChallenge : BaseMapButton
    {
        public void Awake()
        {
            mSpotType = ESpotType.GateLock;
            mClearType = EClearType.Challenge;
        }

        protected override void OnClick()
        {
            // The gate at the last navigation entry only shows a toast. With 10 entries, order 9
            // shows the toast, while order 4 saves 4 as the current order and opens the popup.
            bool open = mNavigationOrder == DataManager.SpotInfo.mNavigations.Length - 1;
            Debug.Log("GateLock........Chanllenge Popup ");
            Debug.Log("NavigationOrder " + mNavigationOrder);
            Debug.Log("DataManager.SpotInfo.mNavigations.Length " + DataManager.SpotInfo.mNavigations.Length);
			if (open)
			{
				ObjectPool.Instance.ShowToast("모든 스테이지를 클리어했습니다.\n\n새로운 스테이지가 업데이트 될 때 까지 \n 잠시 기다려 주세요");
			}
			else
			{
				PlayerInfo.Instance.SetCurrentNavigationOrder(mNavigationOrder);

				PpGateLock pp = ObjectPool.Instance.GetPopup(typeof(PpGateLock)) as PpGateLock;
				pp.SetNavigationOrder(mNavigationOrder);
				pp.OnShow();
			}
        }
    }
}
