/*
 * Stage ability that raises the cold element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityColdUp : StageAbilityElementUp
    {
        public StageAbilityColdUp(Model.StageAbilityModule module) : base(module, ElementType.Cold)
        {
        }
    }
}
