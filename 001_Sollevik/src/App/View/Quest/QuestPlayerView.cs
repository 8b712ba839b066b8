using App.Controller.Quest;
using BattleClient.Logic;
using UnityEngine;

namespace App.View.Quest
{
	/// <summary>
	/// The view of one party member in the quest battle: shown while it holds a character.
	/// </summary>
	public class QuestPlayerView : MonoBehaviour
	{
		public GameObject targetCursor;

		private BattleCharacter character;

		public BattleCharacter GetBattleCharacter()
		{
			return character;
		}

		public void SetBattleCharacter(BattleCharacter character)
		{
			this.character = character;
			gameObject.SetActive(character != null);
		}

		public void TargetCursorVisibled(bool visible)
		{
			if (targetCursor != null)
			{
				targetCursor.SetActive(visible);
			}
		}

		/// <summary>
		/// Sent when the character's avatar is touched: the panel takes its character.
		/// </summary>
		private void OnAim()
		{
			var controller = GetComponentInParent<QuestProcessController>();
			if (controller != null)
			{
				controller.OnTouchCharacter(character);
			}
		}
	}
}
