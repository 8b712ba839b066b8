/*
 * Stage ability in group 78 that scales each skill's cooldown saving rate by the snow rate from
 * the client config.
 */
using BattleServer.Shared.Logic;

namespace BattleServer.Shared.Model
{
    public class StageAbilitySnowMountain : StageAbilityBase
    {
        public StageAbilitySnowMountain(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 78;
            }
        }

        public override float OnCalcCoolTimeSavingRate(float savingRate, BattleSkillModel skill)
        {
            var config = SingleMasterCacher<ConfigCacher, App.Model.Master.ClientConfig>.Instance().Config;
            float rate = config.stageCondition.snow;
            // e.g. a saving rate of 0.4 with a snow rate of 0.5 gives 0.2.
            return savingRate * rate;
        }
    }
}
