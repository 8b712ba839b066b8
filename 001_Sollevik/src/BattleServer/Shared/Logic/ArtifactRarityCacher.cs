/*
 * Artifact rarity rows, searched linearly; Find gives the first row with that rarity.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class ArtifactRarityCacher : ArrayMasterCacher<ArtifactRarityCacher, ArtifactRarity>
	{
		public ArtifactRarity Find(int rarity)
		{
			return rows.Find(a => a.rarity == rarity);
		}
	}
}
