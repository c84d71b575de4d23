/*
 * A physics-driven actor that scales its Rigidbody2D drag by stage and background ratios and
 * manages sleep and falling out each fixed step. FixedUpdate resets the moving timer while the
 * actor sleeps, and calls DieByFalling once the position leaves LiveZone. It forces sleep after
 * more than 3 s awake at a speed below 100, then copies the Rigidbody2D sleep state into the
 * actor. Forces sent through AddForce and the explosion overrides are multiplied by mass and drag,
 * so heavier or draggier bodies get a proportionally larger push.
 */
using UnityEngine;
using Dart.Utility;

namespace Dart.GameApp
{
    public class RigidbodyBehaviour : ActorBehaviour
    {
        private const float cSleepVelocity = 100f;
        private const float cSleepTrashHoldTime = 3f;

        private float mMovingTime = 0f;

        public override void ReadyForStage()
        {
            base.ReadyForStage();
            var dragRatio = LiveZone.mStageDragRatio;
            // Each call multiplies the current drag, so calling this again, or also calling
            // SetBackgroundType, compounds the ratios.
            GetComponent<Rigidbody2D>().drag = GetComponent<Rigidbody2D>().drag * dragRatio;
        }

        public override void SetDead()
        {
            // Sleep is set and the body is stopped before it is moved to the invisible position,
            // so it does not keep moving there.
            SetSleep(true);
            AudioPlayer.Instance.PlaySound(EAudioSound.SoundCrash);
            ForceSleep();
            gameObject.GoInvisiblePosition();
            base.SetDead();
        }

        private void DieByFalling()
        {
            var pos = transform.localPosition;
            var newPos = pos - new Vector3(0, 0, 30);
            EffectManager.ShowEffect(EEffectType.CharacterDieExplosion, transform.parent, newPos);

            // A break score is sent only during a Zalronix attack and only for actors that are not
            // on the monster team.
            if (GameStatus.IsZalronixAttack() && TeamType != ETeamType.TeamMonster)
            {
                CollisionScoreProxy.SendScore(BreakScore, newPos);
            }
            SetDead();
        }

        public override void Close()
        {
            base.Close();
            StopAllCoroutines();
        }

        public override void SetBackgroundType(EStageBackground index)
        {
            var dragRatio = EStageBackgroundInfo.GetDragRatio(index);
            GetComponent<Rigidbody2D>().drag = GetComponent<Rigidbody2D>().drag * dragRatio;
        }

        protected virtual void FixedUpdate()
        {
            // Sleeping resets the timer, so the 3 s threshold counts time since the actor last
            // rested.
            if (IsSleep())
                mMovingTime = 0;

            // Dead actors stop here, which keeps DieByFalling from running again after SetDead.
            if (!IsAlive())
                return;

            if (LiveZone.IsValidPosition(transform.localPosition.x, transform.localPosition.y))
            {
                mMovingTime += Time.smoothDeltaTime;

                // For example, an actor still reported as moving after 3.2 s at speed 80 is forced
                // to sleep, while one at speed 150 keeps moving.
                if (IsMoving() && mMovingTime > cSleepTrashHoldTime &&
                    GetVelocityMagnitude() < cSleepVelocity)
                {
                    mMovingTime = 0f;
                    ForceSleep();
                }
                // Runs on every in-zone step, so the actor's sleep state always follows the
                // Rigidbody2D.
                SetSleep(IsRigidbodySleeping());
            }
            else
            {
                // Leaving the valid zone counts as falling, and the actor dies at once.
                DieByFalling();
            }
        }

        public override void ForceSleep()
        {
            // Kinematic bodies are left alone, such as those being moved by script.
            if (!GetComponent<Rigidbody2D>().isKinematic)
            {
                GetComponent<Rigidbody2D>().Sleep();
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            }
        }

        public override float GetVelocityMagnitude()
        {
            return GetComponent<Rigidbody2D>().velocity.magnitude;
        }

        protected virtual Vector3 GetVelocity()
        {
            return GetComponent<Rigidbody2D>().velocity;
        }

        protected virtual bool IsRigidbodySleeping()
        {
            return GetComponent<Rigidbody2D>().IsSleeping();
        }

        protected virtual float GetMass()
        {
            return GetComponent<Rigidbody2D>().mass;
        }

        protected virtual float GetDrag()
        {
            return GetComponent<Rigidbody2D>().drag;
        }

        protected virtual void AddForce(Vector3 direction, float power)
        {
            var dir = direction * power;
            // Dividing by the stage drag ratio cancels the ratio that ReadyForStage applied to
            // drag. For example, power 10 with mass 2, drag 3 and ratio 1.5 gives 10 × 2 × 3 / 1.5
            // = 40.
            dir = dir * GetMass() * GetDrag() / LiveZone.mStageDragRatio;
            GetComponent<Rigidbody2D>().AddForce(dir, ForceMode2D.Force);
        }

        public override void CheckExplosionForce(float explosionForce, Vector3 explosionPosition, float radius)
        {
            // For example, a force of 25000 on a body with mass 1 and drag 2 reaches the base as
            // 50000.
            base.CheckExplosionForce(explosionForce * GetMass() * GetDrag(), explosionPosition, radius);
        }

        public override void CheckExplosionForce(float explosionForce, Vector3 explosionPosition, float radius, float upLiftModifier)
        {
            base.CheckExplosionForce(explosionForce * GetMass() * GetDrag(), explosionPosition, radius, upLiftModifier);
        }
    }
}
