using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	/// <summary>
	/// NPC rows are built as Npc, so a monster parameter made from one knows it is an NPC.
	/// </summary>
	public class NpcCacher : MasterCacher<NpcCacher, NpcBase>
	{
		protected override NpcBase[] Parse(string json)
		{
			return JsonFx.JsonReader.Deserialize<Npc[]>(json);
		}

		public NpcBase FindFromIDAndLevel(int id, int level)
		{
			return rows.Find(a => a.id == id && a.level == level);
		}
	}
}
