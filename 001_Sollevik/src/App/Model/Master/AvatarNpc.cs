/*
 * Master row for an NPC avatar: name, resource and motion names, avatar data, and equipment read
 * from the JSON key eq. GetResourcePath joins the resource name under the npc folder, while
 * GetResourceFileName and GetMotionFileName return the stored names as they are.
 */
using BattleServer.Shared.Model;
using BattleServer.Shared.Util;
using App.Model.Artifact;

namespace App.Model.Master
{
	[System.Serializable]
	public class AvatarNpc : ModelBase
	{
		private const string NpcFolder = "npc";

		public const int MyPageEntryCharacter = 30001001;

		public int id;

		/// <summary>
		/// 名前
		/// </summary>
		public string name;

		/// <summary>
		/// リソース名
		/// </summary>
		public string resource;

		/// <summary>
		/// モーション名
		/// </summary>
		public string motion;

		/// <summary>
		/// アバター
		/// </summary>
		public Avatar avatar;

		/// <summary>
		/// 装備
		/// </summary>
		[JsonFx.JsonName(Name = "eq")]
		public EquipmentStatus equipment;

		public string GetResourcePath()
		{
			// Combines the fixed npc folder with the resource name to form the load path.
			return BattleServer.Shared.Util.Util.PathCombine(NpcFolder, resource);
		}

		public string GetResourceFileName()
		{
			return resource;
		}

		public string GetMotionFileName()
		{
			return motion;
		}
	}
}
