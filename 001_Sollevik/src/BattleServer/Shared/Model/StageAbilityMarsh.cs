/*
 * Stage ability in group 79 that scales auto-attack intervals by the marsh rate from the client
 * config; its module is not read.
 */
using BattleServer.Shared.Logic;
using BattleServer.Shared.UnityWrap;

namespace BattleServer.Shared.Model
{
    public class StageAbilityMarsh : StageAbilityBase
    {
        public StageAbilityMarsh(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 79;
            }
        }

        public override float OnCalcAutoAttackInterval(float interval)
        {
            var config = SingleMasterCacher<ConfigCacher, App.Model.Master.ClientConfig>.Instance().Config;
            float rate = config.stageCondition.marsh;
            // e.g. an interval of 2.0 with a marsh rate of 1.5 becomes 3.0.
            return interval * rate;
        }
    }
}
