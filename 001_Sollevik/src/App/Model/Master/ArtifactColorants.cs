/*
 * Master row giving a base number per equipment position string and rarity, identified by id.
 */
using System;
using BattleServer.Shared.Model;
using BattleServer.Shared.Logic;
using App.Model.Artifact;

namespace App.Model.Master
{
	[Serializable]
	public class ArtifactColorants : ModelBase
	{
		public int id;
		public string position; // 装備箇所
		public int rarity; // レアリティ
		public int num; // 基本値
	}
}
