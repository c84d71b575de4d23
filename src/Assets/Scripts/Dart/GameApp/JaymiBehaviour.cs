/*
 * After the normal hit, when the skill is working during a Zalronix attack, a monster-team actor
 * that is not already iced receives HitByCoolshotSkill with 5 + 15 × the activated energy. For
 * example, energy 0.4 gives 5 + 6 = 11.
 */
using UnityEngine;

namespace Dart.GameApp
{
    public class JaymiBehaviour : ZalronixTeamBehaviour
    {
        protected override void Hit(Collision2D collision)
        {
            base.Hit(collision);
            if (IsSkillWorkingTime() && GameStatus.IsZalronixAttack())
            {
                var target = collision.gameObject.GetComponent<ActorBehaviour>();
                if (target != null)
                {
                    if (target.TeamType == ETeamType.TeamMonster)
                    {
                        if (!target.IsIced())
                        {
                            target.HitByCoolshotSkill(5f + 15f * GetActivatedSkillEnergy());
                        }
                    }
                }
            }
        }
    }
}
