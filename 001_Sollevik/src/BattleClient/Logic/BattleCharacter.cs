using System;
using System.Collections.Generic;
using BattleClient.Logic.Event;

namespace BattleClient.Logic
{
	/// <summary>
	/// A battle character as the client shows it; its state comes from the battle server.
	/// </summary>
	public class BattleCharacter
	{
		public BattleServer.Logic.BattleCharacterModel Model;
		public List<BattleSkill> SkillList = new List<BattleSkill>();
		public BattleCharacter AttackTarget;
		public BattleCharacter TargetingCharacter { get; private set; }
		public BattleSkill SelectedSkill { get; private set; }

		/// <summary>
		/// The views listen here: the character, the skill (if any), the event and its value.
		/// </summary>
		public event Action<BattleCharacter, BattleSkill, CharacterEvent, object> OnEvent;

		public BattleCharacter(BattleServer.Logic.BattleCharacterModel model)
		{
			Model = model;
			var skills = model.Param.SkillList ?? new List<App.Model.Master.Skill>();
			for (int i = 0; i < skills.Count; i++)
			{
				SkillList.Add(new BattleSkill(skills[i], i, 0));
			}
		}

		public bool IsPlayer
		{
			get { return Model.Param.IsPlayer; }
		}

		public BattleSkill GetSkill(int skillId)
		{
			return SkillList.Find(a => a.Model.Data != null && a.Model.Data.id == skillId);
		}

		public void SetTargetingCharacter(BattleCharacter character)
		{
			TargetingCharacter = character;
		}

		public void SendEvent(BattleSkill skill, CharacterEvent characterEvent, object value = null)
		{
			if (characterEvent == CharacterEvent.OnSelectCommand)
			{
				SelectedSkill = skill;
			}
			if (OnEvent != null)
			{
				OnEvent(this, skill, characterEvent, value);
			}
		}
	}
}
