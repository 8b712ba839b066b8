using BattleServer.Shared.Model;

namespace BattleClient.Logic
{
	/// <summary>
	/// A skill as the client shows it.
	/// </summary>
	public class BattleSkill
	{
		public BattleSkillModel Model;

		public BattleSkill(App.Model.Master.Skill data, int index, float coolWait)
		{
			Model = new BattleSkillModel(data, index, coolWait);
		}
	}
}
