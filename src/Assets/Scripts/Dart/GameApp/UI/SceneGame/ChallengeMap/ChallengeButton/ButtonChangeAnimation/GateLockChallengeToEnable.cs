/*
 * Change animation that plays nothing: it waits one frame and ignores navOrder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp
{
    public class GateLockChallengeToEnable : ButtonChangeAnimation
    {
        public override IEnumerator ShowChangeAnim(int navOrder)
        {
            yield return null;
        }
    }
}
