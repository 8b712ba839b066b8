using BattleServer.Shared.Model;

namespace App.View.Common
{
	/// <summary>
	/// A skill's view data: how the skill is shown when it is cast.
	/// </summary>
	public class SkillObject
	{
		public SkillModuleView View;
	}
}
