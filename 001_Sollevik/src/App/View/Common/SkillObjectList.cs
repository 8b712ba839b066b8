using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// Reads the skills' view data, one JSON text per skill id under Resources/skill.
	/// </summary>
	public static class SkillObjectList
	{
		private const string SkillFolder = "skill/";

		/// <summary>
		/// A skill without view data gets an empty one, shown at once.
		/// </summary>
		public static SkillObject Load(App.Model.Master.Skill skill)
		{
			var text = Resources.Load<TextAsset>(SkillFolder + skill.id);
			var view = text == null ? new BattleServer.Shared.Model.SkillModuleView() : JsonFx.JsonReader.Deserialize<BattleServer.Shared.Model.SkillModuleView>(text.text);
			return new SkillObject { View = view };
		}
	}
}
