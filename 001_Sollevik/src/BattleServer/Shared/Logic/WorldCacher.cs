/*
 * World master rows, looked up by their id field.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class WorldCacher : MasterCacher<WorldCacher, World>
	{
	}
}
