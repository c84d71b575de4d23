/*
 * Shows one actor's picture, name, description, stats at its current capacity step, and its skill.
 * It also has buttons that raise the actor's level or capacity step by one, up to their maximums.
 * SetActor fills every field and remembers the actor for the buttons. The buttons write to
 * PlayerInfo and show a toast, but they do not refill the texts shown here.
 */
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpEggDetail : PopupPage
    {
        private EActorType mActorType;

        public RawImage mActorImage;
        public Text mActorName;
        public Text mActorDescription;
        public Text mActorDetailInfo;

        public RawImage mActorSkillImage;
        public Text mActorSkillName;
        public Text mActorSkilDescription;

        public void SetActor(EActorType actor)
        {
            mActorType = actor;
            // Both texture tables are indexed by actor type value. SetNativeSize resizes each
            // image to its texture's pixel size.
            mActorImage.texture = AppLogic.Instance.mZalronixTeamTextures[(int)actor];
            mActorImage.SetNativeSize();
            mActorSkillImage.texture = AppLogic.Instance.mZalronixTeamSkillTextures[(int)actor];
            mActorSkillImage.SetNativeSize();
            mActorName.text = Language.GetActorName(actor);
            mActorDescription.text = Language.GetActorDesc(actor);
            mActorDetailInfo.text = GetActorDetailInfo(actor);
            mActorSkillName.text = GetActorSkillName(actor);
            mActorSkilDescription.text = GetActorSkillDesc(actor);
        }

        private string GetActorDetailInfo(EActorType actor)
        {
            // The capacity step from PlayerInfo selects the column in every stat table. At step 2,
            // for example, element 2 of the attack, defense, health, speed and mass arrays is
            // read.
            int capa = PlayerInfo.Instance.GetCapacity(actor);
            int attack = DataManager.ZalronixTeamInfo.mActorPowers[(int)actor].mAttack[capa];
            int defense = DataManager.ZalronixTeamInfo.mActorPowers[(int)actor].mDefense[capa];
            int health = DataManager.ZalronixTeamInfo.mActorPowers[(int)actor].mHealth[capa];
            float speed = DataManager.ZalronixTeamInfo.mActorCapacities[(int)actor].mSpeed[capa];
            float mass = DataManager.ZalronixTeamInfo.mActorCapacities[(int)actor].mMass[capa];
            return Language.GetActorDetailInfo(attack, defense, health, speed, mass);
        }

        private string GetActorSkillName(EActorType actor)
        {
            int capa = PlayerInfo.Instance.GetCapacity(actor);
            return Language.GetActorSkillName(actor, capa);
        }

        private string GetActorSkillDesc(EActorType actor)
        {
            return Language.GetSkillDesc(actor);
        }

        protected override void OnClick(Button button)
        {
            base.OnClick(button);

            if (button.name.Equals("ButtonLevelUp"))
            {
                int level = PlayerInfo.Instance.GetLevel(mActorType);
                string msg;
                // Below cMaxLevel the level rises by exactly one, so level 4 becomes 5 and the
                // toast names both numbers. At or above the cap, only a toast is shown.
                if (level < ZalronixTeamInfo.cMaxLevel)
                {
                    int upLevel = level + 1;
                    msg = level + " 레벨에서 " + upLevel + " 레벨로 상승했습니다.";
                    PlayerInfo.Instance.ForceSetLevel(mActorType, upLevel);
                }
                else
                {
                    msg = "이미 최고 레벨입니다.";
                }
                ObjectPool.Instance.ShowToast(msg);
            }
            else if (button.name.Equals("ButtonReinforcement"))
            {
                int capa = PlayerInfo.Instance.GetCapacity(mActorType);
                string msg;
                // This follows the same pattern against cMaxCapacityStep, but saves through
                // SetCapacity, where the level used ForceSetLevel.
                if (capa < ZalronixTeamInfo.cMaxCapacityStep)
                {
                    int upCapa = capa + 1;
                    msg = capa + " 단계에서 " + upCapa + " 단계로 상승했습니다.";
                    PlayerInfo.Instance.SetCapacity(mActorType, upCapa);
                }
                else
                {
                    msg = "이미 최고 단계입니다.";
                }
                ObjectPool.Instance.ShowToast(msg);
            }
        }
    }
}
