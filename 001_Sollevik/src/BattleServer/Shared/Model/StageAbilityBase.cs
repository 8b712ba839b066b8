/*
 * Common base for stage abilities. It registers as a Custom status ability that counts as good and
 * is flagged as a stage ability. It reports the largest float as its time limit and keeps the
 * StageAbilityModule for subclasses to read.
 */
using BattleServer.Logic;

namespace BattleServer.Shared.Model
{
    public class StageAbilityBase : Ability
    {
        public StageAbilityBase(Model.StageAbilityModule module) : base(Model.StatusType.Custom, 0, null)
        {
            Module = module;
        }

        public override bool isGood
        {
            get
            {
                return true;
            }
        }

        public override float TimeLimit
        {
            get
            {
                return float.MaxValue;
            }
        }

        public override bool IsStage
        {
            get
            {
                return true;
            }
        }

        protected Model.StageAbilityModule Module { get; set; }
    }
}
