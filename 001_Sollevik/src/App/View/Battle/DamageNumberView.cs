/*
 * Sets up one floating damage number. It shows either a counted-up amount with a background and an
 * optional weakness marker, or the word miss. Every frame it keeps all widgets at the serialized
 * alpha.
 */
using UnityEngine;
using App.View.Common;

namespace App.View.Battle
{
	public class DamageNumberView : MonoBehaviour
	{
		private const int MissSpacingX = -6;
		private const int DefaultSpacingX = -16;
		[SerializeField]
		private TextView textNumber;
		[SerializeField]
		private UISprite spriteBackground;
		[SerializeField]
		private UISprite spriteWeak;

		[SerializeField]
		private float alpha;
		[SerializeField]
		private float durationCountUp;

		private int _value;

		public void SetUp (int amount, bool showBackground = true, bool critical = false, float weakMagnification = 1f, BattleServer.Shared.Model.DamageCommandType type = default(BattleServer.Shared.Model.DamageCommandType))
		{
			var damageNumber = textNumber.GetComponent<DamageNumber>();
			bool isMiss = type == BattleServer.Shared.Model.DamageCommandType.MissOther || type == BattleServer.Shared.Model.DamageCommandType.MissOwner;

			if (!isMiss)
			{
				_value = amount;
				spriteBackground.enabled = showBackground;
				spriteBackground.GetComponent<DamageBackground> ().Type = type;
				spriteBackground.alpha = alpha;
				// With amount as both the change and the maximum, the label counts from its
				// current value up to amount, clamped to 0..amount, over durationCountUp.
				damageNumber.ChangeAmount (amount, amount, durationCountUp);
				damageNumber.Type = type;

				if(spriteWeak != null)
				{
					// Multipliers of 0.8 or less and of 1.2 or more each get a marker sprite;
					// anything in between leaves the marker unshown.
					if (weakMagnification <= 0.8f) {
						spriteWeak.spriteName = "damage_dowon_001";
					} else if (weakMagnification >= 1.2f) {
						spriteWeak.spriteName = "damage_up_001";
					} else {
						spriteWeak.spriteName = string.Empty;
					}

					if (!string.IsNullOrEmpty (spriteWeak.spriteName)) {
						spriteWeak.gameObject.SetActive (true);
                        var label = damageNumber.GetLabel();
                        // Forces a text layout so that printedSize is current before the marker is
                        // placed at half the printed width.
                        label.ProcessText();
                        spriteWeak.transform.localPosition = new Vector3(label.printedSize.x / 2, spriteWeak.transform.localPosition.y, spriteWeak.transform.localPosition.z);
						spriteWeak.alpha = alpha;
					}
				}
			} else {
				spriteBackground.enabled = false;
				textNumber.text = "miss";
				damageNumber.Type = type;
			}
			textNumber.alpha = alpha;
			// Miss text uses spacing -6, and numbers use -16.
			textNumber.spacingX = isMiss ? MissSpacingX : DefaultSpacingX;

			if (critical)
			{
				// Multiplies the current scale, so calling SetUp twice with critical doubles the
				// scale twice.
				this.transform.localScale *= 2.0f;
			}
		}

		private void Update()
		{
			// Copies the alpha field each frame, so any change to it shows on all widgets.
			this.textNumber.alpha = this.alpha;
			this.spriteBackground.alpha = this.alpha;
			if (this.spriteWeak != null)
			{
				this.spriteWeak.alpha = this.alpha;
			}
		}
	}
}
