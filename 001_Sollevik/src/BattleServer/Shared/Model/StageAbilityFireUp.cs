/*
 * Stage ability in group 82; each time parameters are updated it adds one to the element boost
 * level at index 1 of the given parameters.
 */
using BattleServer.Shared.Logic;

namespace BattleServer.Shared.Model
{
    public class StageAbilityFireUp : StageAbilityBase
    {
        public StageAbilityFireUp(Model.StageAbilityModule module) : base(module)
        {
        }

        public override int GroupId
        {
            get
            {
                return 82;
            }
        }

        public override void OnUpdateParam(FinalParameter param)
        {
            param.BoostElementLevel[1]++;
        }
    }
}
