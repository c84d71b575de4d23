/*
 * While the skill is working, Fire is replaced by a mirror shot, and otherwise the base Fire runs.
 * The mirror shot shows an angled effect and takes a Zalronix ghost from ObjectPool. The ghost
 * moves along the fire direction each fixed step until it has travelled 600 + 600 × power units,
 * and then it is returned to the pool. mSkillWorking keeps IsMoving true during the flight and is
 * cleared by AfterTurn. OnDisable returns any ghost that is still out.
 */
using System.Collections;
using UnityEngine;

namespace Dart.GameApp
{
    public class ZalronixBehaviour : ZalronixTeamBehaviour
    {
        private SkillGhostBehaviour mGhost;
        private bool mSkillWorking;

        public override void AfterTurn()
        {
            base.AfterTurn();
            mSkillWorking = false;
        }

        private void OnDisable()
        {
            DestroyGhost();
        }

        private void DestroyGhost()
        {
            if (mGhost)
            {
                mGhost.ReturnGhost();
                mGhost = null;
            }
        }

        public override void Fire(Vector3 direction, float power, ForceMode2D mode)
        {
            if (IsSkillWorkingTime())
            {
                mSkillWorking = true;
                StartCoroutine(CloneFireAction(direction, power, mode));
            }
            else
            {
                base.Fire(direction, power, mode);
            }
        }

        private IEnumerator CloneFireAction(Vector3 direction, float power, ForceMode2D mode)
        {
            // Vector3.Angle only gives 0 to 180, so the sign of the cross product turns it into a
            // 0 to 360 angle measured from up. For example, a direction of (1,0,0) gives a cross z
            // of 1, so 90 becomes 270, while (-1,0,0) stays at 90.
            var angle = Vector3.Angle(direction, transform.up);
            var cross = Vector3.Cross(direction, transform.up);
            if (cross.z > 0)
                angle = 360f - angle;

            var ab = EffectManager.GetEffect(EEffectType.SkillMirrorShotZalronix) as AnimationChildSprite;
            ab.OnShow(transform, new Vector3(0, 0, 0.1f), angle);

            yield return null;

            mGhost = ObjectPool.Instance.GetGhost(EActorType.Zalronix);
            mGhost.GoGameArea();
            mGhost.transform.localPosition = transform.localPosition;
            mGhost.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
            // Power is clamped, so speed stays between 500 and 700. For example, power 1 gives
            // 700.
            var speed = 1000f * Mathf.Clamp(power, 0.5f, 0.7f);
            mGhost.SetSkillEnergy(GetActivatedSkillEnergy());
            mGhost.SetDirection(direction);
            // The ghost's force adds 1.2 × mass × drag to the speed, so the push it later applies
            // grows with this actor's body settings.
            mGhost.SetForce(speed + 1.2f * GetMass() * GetDrag() );
            mGhost.ShowGhostEffect();

            // Distance uses the unclamped power. For example, power 1 gives 1200 units.
            var distance = 600f + (600 * power);
            var startPoint = mGhost.transform.localPosition;

            var waitForFixedUpdate = new WaitForFixedUpdate();

            var percentage = 0f;
            while (percentage <= 1f)
            {
                // The ghost is moved by its transform, not by physics, each step by speed ×
                // fixedDeltaTime. For example, a speed of 600 at a 0.02 s step moves 12 units, so
                // 1200 units takes about 100 steps.
                var move = mGhost.transform.TransformDirection(direction);
                move *= Time.fixedDeltaTime;
                move *= speed;
                move += mGhost.transform.localPosition;
                mGhost.transform.localPosition = move;
                var currentDistance = Vector3.Distance(startPoint, mGhost.transform.localPosition);
                // Progress is the distance travelled divided by the target distance, so the loop
                // ends once the ghost passes that distance.
                percentage = currentDistance / distance;
                yield return waitForFixedUpdate;
            }

            DestroyGhost();
            mSkillWorking = false;
        }

        public override bool IsMoving()
        {
            return base.IsMoving() || mSkillWorking;
        }
    }
}
