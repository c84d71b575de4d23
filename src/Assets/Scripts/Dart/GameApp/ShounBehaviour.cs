/*
 * Once per turn, when the actor rests during the Zalronix attack turn with its skill working, it
 * shows a fire-shot effect sized by the activated skill energy. IsMoving stays true for the
 * duration that the effect's OnShow returns. mFired blocks repeats and mFireWorking reports the
 * activity, and AfterTurn clears both before calling the base. The face sprite comes from the
 * child named ShounFace.
 */
using System.Collections;
using UnityEngine;

namespace Dart.GameApp
{
    public class ShounBehaviour : ZalronixTeamBehaviour
    {
        private bool mFired;
        private bool mFireWorking;

        protected override tk2dSprite GetSprite()
        {
            // Overridden so the face sprite comes from the child object instead of this object.
            return transform.Find("ShounFace").gameObject.GetComponent<tk2dSprite>();
        }

        public override void AfterTurn()
        {
            mFired = false;
            mFireWorking = false;
            base.AfterTurn();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (IsSleep() && IsAlive() && IsSkillWorkingTime() && !mFired && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn))
                AttackFireStorm();
        }

        private void AttackFireStorm()
        {
            mFired = true;
            mFireWorking = true;
            StartCoroutine(FireStorm());
        }

        private IEnumerator FireStorm()
        {
            var fs = EffectManager.GetFireShotEffect(EEffectType.SkillFireShotShounFire, transform, -new Vector3(0, 0, 0.1f));

            var time = fs.OnShow(transform, -new Vector3(0, 0, 0.1f), GetActivatedSkillEnergy());
            // The wait lasts for the duration returned by OnShow, so the end of IsMoving follows
            // the effect's own length.
            yield return new WaitForSeconds(time);
            mFireWorking = false;
        }

        public override bool IsMoving()
        {
            return base.IsMoving() || mFireWorking;
        }

    }



}
