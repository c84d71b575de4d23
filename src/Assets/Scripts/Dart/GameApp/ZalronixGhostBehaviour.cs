/*
 * SkillGhostBehaviour stores the skill energy, direction and force that the launcher sets, and
 * provides empty virtual hooks for showing and returning the ghost. ZalronixGhostBehaviour
 * attaches a boost effect to the ghost. When it enters an actor that is not on the Zalronix team,
 * an Ice actor receives a radius-50 explosion force. Any other actor is pushed away by an impulse
 * of force × energy, and a living monster also has its health halved, its health bar resized and a
 * score of 100 sent. ReturnGhost sends both the effect and the ghost back to their pools, so
 * ShowGhostEffect must run first.
 */
using UnityEngine;

namespace Dart.GameApp
{
    public class SkillGhostBehaviour : MonoBehaviour
    {
        protected float mSkillEnergy;
        protected Vector3 mDirection;
        protected float mForce;

        public virtual void ShowGhostEffect() { }

        public virtual void ReturnGhost() { }

        public virtual void SetSkillEnergy(float skill)
        {
            mSkillEnergy = skill;
        }

        public virtual void SetDirection(Vector3 direction)
        {
            mDirection = direction;
        }

        public virtual void SetForce(float speed)
        {
            mForce = speed;
        }
    }

    public class ZalronixGhostBehaviour : SkillGhostBehaviour
    {
        private EffectBehaviour mEffect;

        public override void ShowGhostEffect()
        {
            // The effect is kept so ReturnGhost can send it back to the pool along with the ghost.
            mEffect = EffectManager.ShowEffect(EEffectType.SkillBoostShotErai, transform, new Vector3(0, 0, -3));
        }

        public override void ReturnGhost()
        {
            mEffect.GoPool();
            ObjectPool.Instance.ReturnGhost(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            var actor = col.GetComponent<ActorBehaviour>();
            if (actor && actor.TeamType != ETeamType.TeamZalronix)
            {
                if (actor.ActorType == EActorType.Ice)
                {
                    // For example, a force of 700 with energy 0.5 gives 700 × 100 × 0.5 = 35000,
                    // and the uplift modifier is 2.
                    var force = mForce * 100f * mSkillEnergy;
                    actor.CheckExplosionForce(force, transform.localPosition, 50f, 2f);
                }
                else
                {
                    // The direction points from the ghost's centre to the actor, so actors are
                    // pushed away from the ghost's path.
                    var pushOutDirection = (actor.transform.localPosition - transform.localPosition).normalized;
                    // Actors without a Rigidbody2D get no push, but monsters among them still take
                    // the health and score effects below.
                    if (actor.GetComponent<Rigidbody2D>())
                        actor.GetComponent<Rigidbody2D>().AddForce(pushOutDirection * mForce * mSkillEnergy, ForceMode2D.Impulse);

                    var monster = actor as MonsterBehaviour;
                    if (monster && actor.IsAlive())
                    {
                        monster.DropHealthToHalf();
                        monster.ChangeHealthBarSize();
                        CollisionScoreProxy.SendScore(100, transform.localPosition);
                    }
                }
            }
        }
    }


}
