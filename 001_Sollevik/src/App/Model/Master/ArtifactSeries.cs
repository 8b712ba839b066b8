/*
 * Describes an artifact series: the master ids it requires in artifacts and its bonus content ids
 * in contents. CanGetSeriesBonus tests a whole equipped set against every required id, and
 * HasSeriesBonus tests whether one owned artifact belongs to the series. Artifacts queries the
 * artifact cacher for all master rows whose series_id equals this id.
 */
using UnityEngine;
using BattleServer.Shared.Model;
using System.Collections.Generic;
using BattleServer.Shared.Logic;
using App.Model.Artifact;
using System.Linq;

namespace App.Model.Master
{
	/// <summary>
	/// アーティファクトのセット効果用マスター
	/// </summary>
	[System.Serializable]
	public class ArtifactSeries : ModelBase
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;

		/// <summary>
		/// シリーズ名
		/// </summary>
		public string name;

		/// <summary>
		/// ボーナス内容
		/// </summary>
		public List<int> contents;

		/// <summary>
		/// シリーズ装備条件
		/// </summary>
		public List<int> artifacts;

		/// <summary>
		/// セット効果が適応できるか？
		/// </summary>
		public bool CanGetSeriesBonus(Dictionary<string, App.Model.Artifact.Artifact> arts)
		{
			// 効果対象装備が存在しない
			if (artifacts == null || artifacts.Count <= 0)
			{
				// A null or empty requirement list grants no bonus instead of matching trivially.
				return false;
			}

			// Only the equipped artifacts are searched; the dictionary keys play no part.
			var allArtList = arts.Values.ToList();

			// シリーズ対象の装備が装着されているか
			for (int i = 0; i < artifacts.Count; i++)
			{
				var artifactId = artifacts[i];
				// Every required id must match some equipped item's artifactMasterId, and the
				// first id with no match ends the check with false; a repeated id is satisfied by
				// the same single item.
				var pareArtifact = allArtList.Find(a => a.artifactMasterId == artifactId);

				// シリーズの対象となる装備がされていないので、効果はない
				if (pareArtifact == null)
				{
					return false;
				}
			}

			// シリーズ効果が適応できます
			return true;
		}

		/// <summary>
		/// シリーズに登録されている装備か？
		/// </summary>
		/// <param name="artifact"></param>
		/// <returns></returns>
		public bool HasSeriesBonus(App.Model.Artifact.Artifact artifact)
		{
			// シリーズ対象の装備が装着されているか
			for (int i = 0, n = artifacts.Count; i < n; i++)
			{
				// Compares against the master id, so any owned copy of a listed artifact counts.
				if(artifact.artifactMasterId == artifacts[i])
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// このシリーズの装備
		/// </summary>
		public Master.Artifact[] Artifacts
		{
			get
			{
				// Scans every artifact master on each access and returns a new array.
				return ArtifactCacher.Instance().Where(a => a.series_id == this.id).ToArray();
			}
		}
	}
}
