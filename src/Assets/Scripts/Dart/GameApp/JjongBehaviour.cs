/*
 * Once per turn, when the actor rests during the Zalronix attack turn with its skill working, it
 * passes its activated skill energy to every playing Zalronix team member and then to itself. For
 * each target in turn, a boost effect travels from this actor to the target over about 0.65 s, and
 * then AddSkillAmountFromTeam is called. Targets are handled one after another with a one-frame
 * gap between them. mAddWorking keeps IsMoving true until all transfers finish, mSkillEnergyAdded
 * blocks repeats, and AfterTurn resets both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp
{
    public class JjongBehaviour : ZalronixTeamBehaviour
    {
        private bool mSkillEnergyAdded;
        private bool mAddWorking;

        public override void AfterTurn()
        {
            base.AfterTurn();
            mSkillEnergyAdded = false;
            mAddWorking = false;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            if (IsSleep() && IsAlive() && IsSkillWorkingTime() && !mSkillEnergyAdded && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn))
                SkillEnergyAddToZalronixTeam();
        }

        private void SkillEnergyAddToZalronixTeam()
        {
            mSkillEnergyAdded = true;
            mAddWorking = true;
            StartCoroutine(SkillEnergyAddingToZalronixTeam());
        }

        private IEnumerator SkillEnergyAddingToZalronixTeam()
        {
            if (IsSkillWorkingTime() && GameStatus.IsZalronixAttack())
            {
                // Energy is read once, so every member receives the same amount even after this
                // actor's own share is added at the end.
                var energy = GetActivatedSkillEnergy();
                var list = PlayingActor.GetPlayingZalronixTeamBehaviours();
                foreach (var ttb in list)
                {
                    // This actor is skipped inside the loop and handled afterwards, so it is
                    // always served last.
                    if (ttb != this)
                        yield return StartCoroutine(ShowAddSkillEnergyEffect(energy, ttb));
                    yield return null;
                }

                yield return StartCoroutine(ShowAddSkillEnergyEffect(energy, this));
            }

            mAddWorking = false;
        }

        private IEnumerator ShowAddSkillEnergyEffect(float energy, ZalronixTeamBehaviour ttb)
        {
            var eb = EffectManager.GetEffect(EEffectType.SkillBoostShotErai);
            eb.OnShow(null, transform.localPosition);
            var percentage = 0f;
            while (percentage <= 1f)
            {
                // The start point is this actor's current position on each frame, and the end
                // point follows the target as it moves.
                eb.transform.localPosition = Vector3.Lerp(transform.localPosition, ttb.transform.localPosition, percentage);
                yield return null;
                // Each frame adds smoothDeltaTime / 0.65, so the trip takes about 0.65 s.
                // Vector3.Lerp clamps at 1, so the last frame places the effect on the target.
                percentage += Time.smoothDeltaTime / 0.65f;
            }
            // The energy is added only after the effect has finished its trip.
            ttb.AddSkillAmountFromTeam(energy);
        }

        public override bool IsMoving()
        {
            return base.IsMoving() || mAddWorking;
        }
    }
}
