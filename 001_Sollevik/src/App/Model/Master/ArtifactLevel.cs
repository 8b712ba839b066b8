/*
 * Per-level currency amounts; Artifact's cost helpers find rows by level and add them to the
 * matching ArtifactRarity amounts.
 */
using System;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	[Serializable]
	public class ArtifactLevel : ModelBase
	{
		// レベル
		public int level;
		// 強化に必要な所持金
		public int lupi_enhance;
		// 売却時の所持金加算
		public int lupi_sell;
		// 合成に必要な所持金
		public int lupi_synthesis;
		// 進化時の合成に必要な所持金
		public int lupi_evolve_synthesis;
		// 超越に必要な所持金
		public int lupi_transcendence;
	}
}
