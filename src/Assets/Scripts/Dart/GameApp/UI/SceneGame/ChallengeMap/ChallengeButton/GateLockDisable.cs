/*
 * Gate-lock map button in the disabled state; clicks do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dart.GameApp
{
    public class GateLockDisable : BaseMapButton
    {
        public void Awake()
        {
            mSpotType = ESpotType.GateLock;
            mClearType = EClearType.Disable;
        }

        protected override void OnClick()
        {
        }
    }
}
