/*
 * Gives the damage label a top and bottom gradient chosen by damage type.
 */
using UnityEngine;
using App.View.Common;

namespace App.View.Battle
{
	public class DamageNumber : BattleNumber
	{
		public BattleServer.Shared.Model.DamageCommandType Type {
			set {
				label.applyGradient = true;
				label.gradientTop = DamageNumberViewSetting.GetTopGradientColor(value);
				label.gradientBottom = DamageNumberViewSetting.GetBottomGradientColor(value);
			}
		}
	}
}
