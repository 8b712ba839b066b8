/*
 * Applies what the battle server reports to the client's characters. A refused skill use only logs
 * a warning, while an accepted one sends OnUseSkill to the character. On execution, HP changes
 * wait for the skill's view to play, then the caller's callback runs.
 */
using System;
using BattleClient.Logic;
using BattleClient.Logic.Event;
using BattleServer.Shared.Message;
using BattleServer.Shared.Message.SkillModule;
using UnityEngine;

namespace App.Controller.Quest
{
	/// <summary>
	/// Plays what the battle server sends on the client's characters: a skill's damage and heal land
	/// once its view has played.
	/// </summary>
	public class QuestBattleSequence
	{
		public void OnSkillUseResult(BattleCharacter character, BattleSkill skill, SkillModuleErrorType error)
		{
			if (error != SkillModuleErrorType.None)
			{
				Debug.LogWarning("skill use refused: " + error);
				return;
			}
			character.SendEvent(skill, CharacterEvent.OnUseSkill);
		}

		public void OnSkillExecute(SkillModuleMessage message, Action callback)
		{
			SkillModuleUtil.Play(SkillModuleUtil.FindSkillModuleView(message.SkillId), () =>
			{
				foreach (var damage in message.HpDamages)
				{
					var target = Room.Instance.FindMember(damage.TargetID);
					// Targets no longer found in the room are skipped.
					if (target != null)
					{
						// HP never drops below 0: Hp 30 hit for 50 becomes 0, not -20.
						target.Model.Param.Hp = Math.Max(0, target.Model.Param.Hp - damage.Value);
						target.SendEvent(null, CharacterEvent.OnDamage, damage);
					}
				}
				foreach (var heal in message.HpHeals)
				{
					var target = Room.Instance.FindMember(heal.TargetID);
					if (target != null)
					{
						// Heals cap at MaxHp: Hp 90, MaxHp 100, heal 25 gives 100.
						target.Model.Param.Hp = Math.Min(target.Model.Param.MaxHp, target.Model.Param.Hp + heal.Value);
						target.SendEvent(null, CharacterEvent.OnHeal, heal);
					}
				}
				if (callback != null)
				{
					callback();
				}
			});
		}
	}
}
