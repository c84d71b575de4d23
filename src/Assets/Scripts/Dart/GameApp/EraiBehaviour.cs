/*
 * When the actor rests during the Zalronix attack turn with its skill working, it explodes once
 * per turn through a coroutine. After 0.2 s it becomes kinematic and collects colliders within 150
 * + 150 × energy. If it is still alive, it shows a bomb effect and sound, waits 0.35 s, and
 * applies an explosion force of 25000 to each collected actor that is not on the monster team.
 * mExploding keeps IsMoving true until the coroutine ends, and mExploded blocks a second explosion
 * until AfterTurn clears both flags.
 */
using System.Collections;
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
    public class EraiBehaviour : ZalronixTeamBehaviour
    {
        private bool mExploded;
        private bool mExploding;

        public override void AfterTurn()
        {
            base.AfterTurn();
            mExploded = false;
            mExploding = false;

        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            if (IsSleep() && IsAlive() && IsSkillWorkingTime() && !mExploded && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn))
                ExplodeErai();
        }

        private void ExplodeErai()
        {
            mExploded = true;
            mExploding = true;
            StartCoroutine(Exploding());
        }

        private IEnumerator Exploding()
        {
            if (IsSkillWorkingTime() && GameStatus.IsZalronixAttack())
            {
                var energy = GetActivatedSkillEnergy();
                yield return new WaitForSeconds(0.2f);

                var waitForFixedUpdate = new WaitForFixedUpdate();

                // Held kinematic for the whole blast and released after the next fixed step,
                // including when the actor is no longer alive.
                GetComponent<Rigidbody2D>().isKinematic = true;

                var gap = 150f * energy;
                var position = transform.localPosition;
                // Colliders are gathered before the 0.35 s wait, so only actors inside the radius
                // at this moment are pushed. For example, energy 1 gives a radius of 150 + 150 =
                // 300.
                var colliders = Physics2D.OverlapCircleAll(position, 150f + gap);

                if (IsAlive())
                {
                    EffectManager.ShowEffect(EEffectType.BombExplosion, transform, Vector3.zero);
                    AudioPlayer.Instance.PlaySound(EAudioSound.SoundCrash);

                    yield return new WaitForSeconds(0.35f);

                    foreach (var t in colliders)
                    {
                        var target = t.GetComponent<ActorBehaviour>();
                        if (target != null)
                        {
                            if (target.TeamType != ETeamType.TeamMonster)
                                target.CheckExplosionForce(25000f, position, 150f + gap);
                        }
                    }
                }
                yield return waitForFixedUpdate;
                GetComponent<Rigidbody2D>().isKinematic = false;

            }
            // Cleared even when the opening condition fails, so IsMoving cannot stay true after a
            // skipped explosion.
            mExploding = false;
        }

        public override bool IsMoving()
        {
            return base.IsMoving() || mExploding;
        }
    }
}
