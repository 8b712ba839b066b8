using System.Collections;
using App.View.Actor;
using BattleClient.Logic;
using UnityEngine;

namespace App.View.Quest
{
	/// <summary>
	/// The view of one monster in the quest battle: its status and its avatar's action.
	/// </summary>
	public class QuestMonsterView : MonoBehaviour
	{
		public GameObject status;
		public Animator avatar;

		private BattleCharacter character;

		public ActorCommon.ActionType Action { get; private set; }

		public BattleCharacter GetBattleCharacter()
		{
			return character;
		}

		public void SetBattleCharacter(BattleCharacter character)
		{
			this.character = character;
			gameObject.SetActive(character != null);
		}

		public void HideStatus()
		{
			StopAllCoroutines();
			status.SetActive(false);
		}

		/// <summary>
		/// Shows the status after the delay in seconds.
		/// </summary>
		public void ShowStatus(float delay)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(ShowStatusRoutine(delay));
			}
		}

		private IEnumerator ShowStatusRoutine(float delay)
		{
			yield return new WaitForSeconds(delay);
			status.SetActive(true);
		}

		public void ChangeAvatarAction(ActorCommon.ActionType action)
		{
			Action = action;
			if (avatar != null)
			{
				avatar.Play(action.ToString());
			}
		}
	}
}
