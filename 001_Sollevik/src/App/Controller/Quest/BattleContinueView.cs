/*
 * Drives the game-over panel of a quest battle. Show fills the message lines, the continue cost
 * and the owned orb count, then activates the root node. ShowGiveUp reuses the same root to show
 * only the give-up text, with both buttons hidden. Both turn on the "GameOver" camera effect and
 * Hide clears it. Button clicks reach the owner through OnGiveUp and OnContinue, which are invoked
 * only when assigned.
 */
namespace App.Controller.Quest
{
	using System;
	using App.View.Common.Button;
	using UnityEngine;
	using App.View.Common;

	public class BattleContinueView : MonoBehaviour
	{
		[SerializeField]
		private GameObject rootNode;
		[SerializeField]
		private TextView[] lines;

		[SerializeField]
		private ButtonBase giveupButton;
		[SerializeField]
		private SpriteView continueIcon;
		[SerializeField]
		private ButtonBase continueButton;
		[SerializeField]
		private TextView continueButtonText;
		[SerializeField]
		private TextView giveUpText;
		[SerializeField]
		private TextView orbNumText;
		[SerializeField]
		private TextView cautionText;

		public Action OnGiveUp;
		public Action OnContinue;

		private const int iconMargin = 8;

		public bool enabledContinueButton
		{
			set
			{
				this.continueButton.buttonEnabled = value;
			}
		}

		public bool textLineVisible
		{
			set
			{
				foreach (var line in this.lines)
				{
					line.gameObject.SetActive(value);
				}
			}
		}

		public bool Visible
		{
			get { return this.rootNode.activeSelf; }
		}

		public void SetSec(int sec)
		{
			// Writes the third line, so lines must hold at least three entries; Show starts the
			// count at 20.
			this.lines[2].text = string.Format(Localization.Get("BattleContinueLine3"), sec);
		}

		public void Show(bool canContinue, int orbCount )
		{
			QuestProcessWrap.SetCameraEffect("GameOver");

			this.giveUpText.gameObject.SetActive(false);

			this.lines[0].text = Localization.Get("BattleContinueLine1");
			this.lines[1].text = canContinue ? Localization.Get("BattleContinueLine2_1") : Localization.Get("BattleContinueLine2_2");

			this.SetSec(20);

			this.continueButtonText.text = string.Format(Localization.Get("BattleContinueButton"), orbCount);
			this.continueButtonText.ProcessText();

			// Puts the icon to the left of the text position by half the printed width plus
			// iconMargin: a text at x 0 with printed width 100 puts the icon at x -(50 + 8) = -58.
			this.continueIcon.transform.localPosition = this.continueButtonText.transform.localPosition
					- new Vector3(this.continueButtonText.printedSize.x / 2f + iconMargin, 0, 0);

			this.orbNumText.text = string.Format(Localization.Get("BattleMenuHaveOrbNum"), QuestProcessWrap.Orb);

			this.enabledContinueButton = canContinue;
			this.continueButton.gameObject.SetActive(true);
			// Only the leader can give up; other players see the caution text instead.
			this.giveupButton.buttonEnabled = QuestProcessWrap.IsLeader;

			this.cautionText.gameObject.SetActive(!QuestProcessWrap.IsLeader);
			
			this.textLineVisible = true;
			this.rootNode.SetActive(true);
		}

		public void ShowGiveUp()
		{
			QuestProcessWrap.SetCameraEffect("GameOver");

			this.textLineVisible = false;
			this.giveUpText.gameObject.SetActive(true);
			this.giveupButton.gameObject.SetActive(false);
			this.continueButton.gameObject.SetActive(false);
			this.rootNode.SetActive(true);
		}

		public void Hide()
		{
			QuestProcessWrap.SetCameraEffect(null);

			this.rootNode.SetActive(false);
		}

		public void OnClickGiveup()
		{
			if (this.OnGiveUp != null)
			{
				this.OnGiveUp();
			}
		}

		public void OnClickContinue()
		{
			if (this.OnContinue != null)
			{
				// The Continue camera effect is set only when a handler is assigned.
				QuestProcessWrap.SetCameraEffect("Continue");
				this.OnContinue();
			}
		}
	}
}
