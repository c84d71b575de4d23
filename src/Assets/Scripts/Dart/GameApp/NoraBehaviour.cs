/*
 * Once per turn, when the actor rests during the Zalronix attack turn with its skill working, it
 * heals every playing Zalronix team member and then itself, using its activated skill energy. For
 * each target in turn, an effect travels from this actor to the target over about 0.65 s, and then
 * SetHealFromTeam is called with the energy. mHealWorking keeps IsMoving true until every heal has
 * landed, mHealed blocks repeats, and AfterTurn resets both flags.
 */
using System.Collections;
using System.Collections.Generic;
using Dart.Utility;
using UnityEngine;

namespace Dart.GameApp
{
    public class NoraBehaviour : ZalronixTeamBehaviour
    {
        private bool mHealed;
        private bool mHealWorking;

        public override void AfterTurn()
        {
            base.AfterTurn();
            mHealed = false;
            mHealWorking = false;

        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            if (IsSleep() && IsAlive() && IsSkillWorkingTime() && !mHealed && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn))
                HealZalronixTeam();
        }

        private void HealZalronixTeam()
        {
            mHealed = true;
            mHealWorking = true;
            StartCoroutine(HealingZalronixTeam());
        }

        private IEnumerator HealingZalronixTeam()
        {
            // The condition is checked again inside the coroutine. If it fails, no one is healed,
            // but mHealWorking is still cleared.
            if (IsSkillWorkingTime() && GameStatus.IsZalronixAttack())
            {
                var energy = GetActivatedSkillEnergy();
                var list = PlayingActor.GetPlayingZalronixTeamBehaviours();
                foreach (var ttb in list)
                {
                    // This actor is skipped inside the loop and healed after it, so it always
                    // comes last.
                    if (ttb != this)
                        yield return StartCoroutine(ShowHealingEffect(energy, ttb));
                    // The frame gap comes after every entry, including the skipped one.
                    yield return null;
                }

                yield return StartCoroutine(ShowHealingEffect(energy, this));

            }
            mHealWorking = false;
        }

        private IEnumerator ShowHealingEffect(float energy, ZalronixTeamBehaviour ttb)
        {
            var eb = EffectManager.GetEffect(EEffectType.SkillBoostShotErai);
            eb.OnShow(null, transform.localPosition);
            var percentage = 0f;
            while (percentage <= 1f)
            {
                eb.transform.localPosition = Vector3.Lerp(transform.localPosition, ttb.transform.localPosition, percentage);
                yield return null;
                // Each frame adds smoothDeltaTime / 0.65, so the effect reaches the target after
                // about 0.65 s. The clamped Lerp keeps the final position on the target.
                percentage += Time.smoothDeltaTime / 0.65f;
            }
            ttb.SetHealFromTeam(energy);
        }

        public override bool IsMoving()
        {
            return base.IsMoving() || mHealWorking;
        }
    }
}
