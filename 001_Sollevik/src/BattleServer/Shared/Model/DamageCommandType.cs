/*
 * Kinds of damage command: damage and heals to health or magic, damage over time, and misses.
 */
namespace BattleServer.Shared.Model
{
	public enum DamageCommandType
	{
		HealthDamage = 0,
		MagicDamage,
		HealthHeal,
		MagicHeal,
		DamageOfTime,
		MissOwner,
		MissOther,
	}
}
