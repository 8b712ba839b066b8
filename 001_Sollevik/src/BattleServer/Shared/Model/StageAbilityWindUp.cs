/*
 * Stage ability that raises the wind element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityWindUp : StageAbilityElementUp
    {
        public StageAbilityWindUp(Model.StageAbilityModule module) : base(module, ElementType.Wind)
        {
        }
    }
}
