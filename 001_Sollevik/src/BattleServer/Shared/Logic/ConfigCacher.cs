/*
 * The single client config row, read from one JSON object.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class ConfigCacher : SingleMasterCacher<ConfigCacher, ClientConfig>
	{
	}
}
