/*
 * Stage ability in group 81: whenever a character casts a skill, it deals that character damage
 * equal to a config share of its own max HP, then returns the base cast result.
 */
using System;
using BattleServer.Logic;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Message.SkillModule;

namespace BattleServer.Shared.Model
{
    public class StageAbilityThicket : StageAbilityBase
    {
        public StageAbilityThicket(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 81;
            }
        }

        public override SkillModuleErrorType OnSkillCast(BattleCharacter character, BattleSkill skill)
        {
            var config = SingleMasterCacher<ConfigCacher, App.Model.Master.ClientConfig>.Instance().Config;
            float rate = config.stageCondition.thicket;
            // At least 1: max HP 1000 at rate 0.03 deals 30, while max HP 20 truncates 0.6 to 0
            // and deals 1.
            character.ExecDamageSend(character, Math.Max((int)(character.Model.Param.MaxHp * rate), 1));
            return base.OnSkillCast(character, skill);
        }
    }
}
