namespace BattleServer.Shared.Model
{
	/// <summary>
	/// A skill a battle character holds: its master row, its slot and what it takes to use it.
	/// </summary>
	public class BattleSkillModel
	{
		public App.Model.Master.Skill Data;
		public int Index;
		public float CoolWait;
		public int Quantity = int.MaxValue;

		public BattleSkillModel()
		{
		}

		public BattleSkillModel(App.Model.Master.Skill data, int index, float coolWait)
		{
			Data = data;
			Index = index;
			CoolWait = coolWait;
		}

		public void ClearWaitTime()
		{
			CoolWait = 0;
		}
	}
}
