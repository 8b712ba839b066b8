/*
 * Stage ability that raises the earth element's boost level on each update.
 */
namespace BattleServer.Shared.Model
{
    public class StageAbilityEarthUp : StageAbilityElementUp
    {
        public StageAbilityEarthUp(Model.StageAbilityModule module) : base(module, ElementType.Earth)
        {
        }
    }
}
