/*
 * Artifact master rows, looked up by their id field.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class ArtifactCacher : MasterCacher<ArtifactCacher, Artifact>
	{
	}
}
