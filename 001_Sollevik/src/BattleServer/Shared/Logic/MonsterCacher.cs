/*
 * Monster rows; FindFromLevelId scans for the first row with that level id.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class MonsterCacher : MasterCacher<MonsterCacher, MonsterBase>
	{
		public MonsterBase FindFromLevelId(int levelId)
		{
			return rows.Find(a => a.level_id == levelId);
		}
	}
}
