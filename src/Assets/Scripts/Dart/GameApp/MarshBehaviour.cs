/*
 * A trigger zone that damages DuelBehaviour actors while they stay inside it. Entering starts one
 * coroutine per actor. Every second that coroutine applies 700 constant damage and sends a score
 * of 700 at the actor's position. mOthers records who is inside, and mDamages maps each actor to
 * its coroutine so OnTriggerExit2D can stop it. The coroutine also ends on its own once the actor
 * is dead or is no longer in mOthers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
    public class MarshBehaviour : ActorBehaviour
    {
        private const float cConstantDamage = 700f;

        private readonly List<DuelBehaviour> mOthers = new List<DuelBehaviour>();
        private readonly Dictionary<DuelBehaviour, Coroutine> mDamages = new Dictionary<DuelBehaviour, Coroutine>();

        private void OnTriggerEnter2D(Collider2D other)
        {
            var duelBehaviour = other.GetComponent<DuelBehaviour>();
            // The Contains check stops a second enter event for an actor already inside from
            // starting a second damage coroutine.
            if (duelBehaviour && !mOthers.Contains(duelBehaviour))
            {
                mOthers.Add(duelBehaviour);
                mDamages[duelBehaviour] = StartCoroutine(CoConstantDamage(duelBehaviour));
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            var duelBehaviour = other.GetComponent<DuelBehaviour>();
            if (duelBehaviour)
            {
                mOthers.Remove(duelBehaviour);
                if (mDamages.ContainsKey(duelBehaviour))
                    StopCoroutine(mDamages[duelBehaviour]);
            }
        }

        private void OnDisable()
        {
            mOthers.Clear();
        }

        private IEnumerator CoConstantDamage(DuelBehaviour other)
        {
            while (true)
            {
                // The first tick of damage comes a full second after entering, so an actor that
                // passes through in less time takes none.
                yield return new WaitForSeconds(1f);

                if (other.IsDead())
                {
                    // A dead actor is dropped from tracking, so it would start a new coroutine if
                    // it entered again.
                    mOthers.Remove(other);
                    yield break;
                }

                // This catches actors removed by OnTriggerExit2D or OnDisable and stops them at
                // their next tick.
                if (!mOthers.Contains(other))
                {
                    yield break;
                }

                other.SetConstantDamage(cConstantDamage);
                CollisionScoreProxy.SendScore((int)cConstantDamage, other.transform.localPosition);
            }
        }
    }
}
