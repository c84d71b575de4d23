/*
 * A trigger that swallows each ActorBehaviour that enters it. The actor is made kinematic and,
 * over about one second of fixed steps, is shrunk to a scale of 0.3 and pulled onto the puddle's
 * position. Then a ghost effect is shown and the actor is set dead. The puddle wakes itself while
 * any animation runs and sleeps again once mActors is empty. mActors also prevents a second
 * animation for the same actor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PuddleBehaviour : ActorBehaviour
    {
        private readonly List<ActorBehaviour> mActors = new List<ActorBehaviour>();

        private void OnTriggerEnter2D(Collider2D other)
        {
            var component = other.GetComponent<ActorBehaviour>();
            if (component && !mActors.Contains(component))
            {
                mActors.Add(component);
                StartCoroutine(CoDecreaseScaleAnimation(component));
            }
        }

        private void OnDisable()
        {
            mActors.Clear();
        }

        private IEnumerator CoDecreaseScaleAnimation(ActorBehaviour other)
        {
            SetSleep(false);
            var orgPos = other.transform.localPosition;
            // Only the x scale is read, and the result is written to both x and y, with z set to
            // 1.
            var from = other.transform.localScale.x;
            var to = 0.3f;
            var percentage = 0f;
            // Kinematic, so physics does not fight the scripted movement toward the puddle.
            other.GetComponent<Rigidbody2D>().isKinematic = true;

            while (percentage <= 1f)
            {
                yield return new WaitForFixedUpdate();
                // Each fixed step adds smoothDeltaTime, so the animation lasts about one second.
                // For example, a starting scale of 1.0 at percentage 0.5 gives a scale of 0.65.
                percentage += Time.smoothDeltaTime * 1;

                // Scale
                var scale = Mathf.Lerp(from, to, percentage);
                other.transform.localScale = new Vector3(scale, scale, 1);

                // Position
                var pos = Vector3.Lerp(orgPos, transform.localPosition, percentage);
                other.transform.localPosition = pos;
            }

            EffectManager.ShowEffect(EEffectType.CharacterDieGhost, transform.parent,
                other.transform.localPosition - new Vector3(0f, -100f, 2f));
            other.SetDead();
            mActors.Remove(other);
            // The puddle sleeps only when no swallow animation is still running.
            if (mActors.Count == 0)
            {
                SetSleep(true);
            }
        }
    }
}
