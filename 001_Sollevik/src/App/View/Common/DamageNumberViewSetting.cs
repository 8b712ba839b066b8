/*
 * Picks the two colours of a damage number's gradient from its DamageCommandType. The two methods
 * are independent, so either can be called alone and in any order.
 */
using BattleServer.Shared.Model;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// The gradient a damage number is drawn with, by the kind of damage.
	/// </summary>
	public static class DamageNumberViewSetting
	{
		public static Color GetTopGradientColor(DamageCommandType type)
		{
			switch (type)
			{
			// Both miss kinds share a light grey top. Every other kind, heals included, gets plain
			// white.
			case DamageCommandType.MissOwner:
			case DamageCommandType.MissOther:
				return new Color(0.85f, 0.85f, 0.85f);
			default:
				return Color.white;
			}
		}

		public static Color GetBottomGradientColor(DamageCommandType type)
		{
			switch (type)
			{
			case DamageCommandType.HealthDamage:
				return new Color(1f, 0.6f, 0.1f);
			case DamageCommandType.MagicDamage:
				return new Color(0.7f, 0.4f, 1f);
			case DamageCommandType.HealthHeal:
				return new Color(0.3f, 1f, 0.4f);
			case DamageCommandType.MagicHeal:
				return new Color(0.3f, 0.8f, 1f);
			case DamageCommandType.DamageOfTime:
				return new Color(0.6f, 0.9f, 0.2f);
			// Any kind not listed, the two misses among them, gets a mid grey bottom.
			default:
				return new Color(0.5f, 0.5f, 0.5f);
			}
		}
	}
}
