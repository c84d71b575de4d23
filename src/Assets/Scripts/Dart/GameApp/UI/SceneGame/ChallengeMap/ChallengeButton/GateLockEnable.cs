/*
 * Gate-lock map button in the enabled state, keeping the base class's empty click handling.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dart.GameApp
{
    public class GateLockEnable : BaseMapButton
    {
        public void Awake()
        {
            mSpotType = ESpotType.GateLock;
            mClearType = EClearType.Enable;
        }
    }
}
