/*
 * Stage ability that raises the light element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityLightUp : StageAbilityElementUp
    {
        public StageAbilityLightUp(Model.StageAbilityModule module) : base(module, ElementType.Light)
        {
        }
    }
}
