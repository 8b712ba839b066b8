/*
 * A UILabel that also carries an effect preset and sets its colour from a named font colour.
 */
using UnityEngine;

namespace App.View.Common
{
	public class TextView : UILabel
	{
		public TextViewSetting.EffectPreset effectPreset { get; set; }

		public void SetTextColor(TextViewSetting.FontColor fontColor)
		{
			switch (fontColor)
			{
				case TextViewSetting.FontColor.LightGreen:
					color = new Color(0.6f, 1f, 0.4f);
					break;
				case TextViewSetting.FontColor.Red:
					color = new Color(1f, 0.25f, 0.2f);
					break;
				case TextViewSetting.FontColor.DarkBlue:
					color = new Color(0.1f, 0.15f, 0.35f);
					break;
				// White, and any value not listed, draw the label in plain white.
				default:
					color = Color.white;
					break;
			}
		}
	}
}
