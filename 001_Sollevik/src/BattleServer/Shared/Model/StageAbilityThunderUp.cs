/*
 * Stage ability that raises the thunder element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityThunderUp : StageAbilityElementUp
    {
        public StageAbilityThunderUp(Model.StageAbilityModule module) : base(module, ElementType.Thunder)
        {
        }
    }
}
