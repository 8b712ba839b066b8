/*
 * Stage ability that raises the water element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityWaterUp : StageAbilityElementUp
    {
        public StageAbilityWaterUp(Model.StageAbilityModule module) : base(module, ElementType.Water)
        {
        }
    }
}
