/*
 * Per-rarity currency amounts, added to ArtifactLevel amounts or summed over rarity ranges by
 * Artifact's cost helpers.
 */
using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class ArtifactRarity : ModelBase
	{
		public int rarity;
		public int lupi_evolve;
		public int lupi_sell;
		public int lupi_synthesis;
		public int lupi_evolve_synthesis;
		public int lupi_transcendence;
	}
}
