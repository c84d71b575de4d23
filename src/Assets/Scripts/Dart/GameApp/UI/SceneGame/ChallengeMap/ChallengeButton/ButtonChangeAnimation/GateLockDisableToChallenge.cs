/*
 * Change animation that switches its particle object on, waits for the particle system's
 * configured duration, then switches it off; navOrder is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp
{
    public class GateLockDisableToChallenge : ButtonChangeAnimation
    {
        public ParticleSystem mParticle;

        public override IEnumerator ShowChangeAnim(int navOrder)
        {
            mParticle.gameObject.SetActive(true);
            yield return new WaitForSeconds(mParticle.duration);
            mParticle.gameObject.SetActive(false);
        }
    }
}
