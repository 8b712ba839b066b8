/*
 * Artifact series master rows, looked up by their id field.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class ArtifactSeriesCacher : MasterCacher<ArtifactSeriesCacher, ArtifactSeries>
	{
	}
}
