/*
 * Picks the background sprite name for a damage number by damage type, from four names set in the
 * inspector. Damage over time shares the physical damage name. Any type not listed leaves the
 * current sprite name unchanged.
 */
using System;
using BattleServer.Shared.Model;
using UnityEngine;

/// <summary>
/// ダメージ背景
/// </summary>
public class DamageBackground : MonoBehaviour {

    /// <summary>
    /// スプライト名背景クラス
    /// </summary>
    [Serializable]
    class SpriteNameBackground
    {
        /// <summary>
        /// 物理ダメージ文字列
        /// </summary>
        public string healthDamage = string.Empty;

        /// <summary>
        /// 物理回復文字列
        /// </summary>
        public string healthHeal = string.Empty;

        /// <summary>
        /// 魔法ダメージ文字列
        /// </summary>
        public string magicDamage = string.Empty;

        /// <summary>
        /// 魔法回復文字列
        /// </summary>
        public string magicHeal = string.Empty;
    }

	/// <summary>
	/// スプライト名背景クラス
	/// </summary>
	[SerializeField]
	SpriteNameBackground spriteNameBackground;

	/// <summary>
	/// 背景スプライト
	/// </summary>
	[SerializeField]
	private UISprite sprite;

	/// <summary>
	/// Type
	/// </summary>
	public BattleServer.Shared.Model.DamageCommandType Type {
		set {
			// DamageNumberView sets this only for hits that are not misses, so miss types do not
			// reach here along that path.
			switch (value) {
			case BattleServer.Shared.Model.DamageCommandType.DamageOfTime:
                sprite.spriteName = this.spriteNameBackground.healthDamage;
                break;
			case BattleServer.Shared.Model.DamageCommandType.HealthDamage:
                sprite.spriteName = this.spriteNameBackground.healthDamage;
                break;
			case BattleServer.Shared.Model.DamageCommandType.HealthHeal:
                sprite.spriteName = this.spriteNameBackground.healthHeal;
                break;
			case BattleServer.Shared.Model.DamageCommandType.MagicDamage:
                sprite.spriteName = this.spriteNameBackground.magicDamage;
                break;
			case BattleServer.Shared.Model.DamageCommandType.MagicHeal:
                sprite.spriteName = this.spriteNameBackground.magicHeal;
                break;
			}
		}
	}
}
