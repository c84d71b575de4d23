/*
 * Once the actor comes to rest during the Zalronix attack turn with its skill working, it
 * multiplies its Rigidbody2D drag by 1000 times the activated skill energy and shows a dust
 * effect. While fixed, it skips base Update and hit handling and shows a fixed attack face.
 * ReadyForStage records the starting drag, SetFix raises it and AfterTurn puts it back, and mFixed
 * links all three steps.
 */
using UnityEngine;
using Dart.GameApp;

namespace Dart.GameApp
{
    public class BimpiBehaviour : ZalronixTeamBehaviour
    {
        public static readonly float cDragMultiplyValue = 1000f;
        private float mOldDrag;
        private bool mFixed;

        public override void ReadyForStage()
        {
            base.ReadyForStage();
            mFixed = false;
            // Stored once per stage so AfterTurn can restore it, and so SetFix always scales this
            // value rather than an already raised drag.
            mOldDrag = GetComponent<Rigidbody2D>().drag;
        }

        public override void AfterTurn()
        {
            // Drag is restored only on the monster team's after-turn, so the raised drag lasts
            // across the other after-turns.
            if (GameStatus.IsMyAfterTurn(ETeamType.TeamMonster))
            {
                GetComponent<Rigidbody2D>().drag = mOldDrag;
                mFixed = false;
            }
            base.AfterTurn();
        }

        protected override void UseSkill()
        {
            base.UseSkill();
        }

        protected override void Update()
        {
            if (!mFixed)
                base.Update();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            // IsSleep means the fix happens only after the shot has stopped moving, and !mFixed
            // makes it happen once until AfterTurn clears it.
            if (IsSleep() && IsAlive() && IsSkillWorkingTime() && !mFixed && GameStatus.CheckStatus(EGameStatus.ZalronixAttackTurn))
                SetFix();
        }

        public override void ChangeFaceType(EActorStatus actorStatus)
        {
            if (!mFixed)
                base.ChangeFaceType(actorStatus);
            else
                mSprite.spriteId = mSprite.GetSpriteIdByName("bimpi_att2_00");
        }

        protected override void Hit(Collision2D collision)
        {
            if (!mFixed)
                base.Hit(collision);
        }

        private void SetFix()
        {
            mFixed = true;
            var energy = GetActivatedSkillEnergy();
            // For example, an old drag of 2 with energy 0.5 gives 2 × (1000 × 0.5) = 1000.
            GetComponent<Rigidbody2D>().drag = mOldDrag * (cDragMultiplyValue * energy);

            EffectManager.ShowEffect(EEffectType.WoodHitDust, transform.parent,
                 transform.position - new Vector3(0, 0, 10));
        }

    }


}
