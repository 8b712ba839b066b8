/*
 * Stage ability that raises the dark element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityDarkUp : StageAbilityElementUp
    {
        public StageAbilityDarkUp(Model.StageAbilityModule module) : base(module, ElementType.Dark)
        {
        }
    }
}
