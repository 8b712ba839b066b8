/*
 * Skill master rows, looked up by their id field.
 */
using App.Model.Master;

namespace BattleServer.Shared.Logic
{
	public class SkillCacher : MasterCacher<SkillCacher, Skill>
	{
	}
}
