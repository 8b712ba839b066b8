/*
 * Artifact level rows, searched linearly; Find gives the first row with that level.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class ArtifactLevelCacher : ArrayMasterCacher<ArtifactLevelCacher, ArtifactLevel>
	{
		public ArtifactLevel Find(int level)
		{
			return rows.Find(a => a.level == level);
		}
	}
}
