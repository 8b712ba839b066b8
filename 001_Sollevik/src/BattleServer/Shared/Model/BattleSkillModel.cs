namespace BattleServer.Shared.Model
{
	public class BattleSkillModel
	{
	}
}
