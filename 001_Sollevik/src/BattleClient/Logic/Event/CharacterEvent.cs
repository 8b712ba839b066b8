namespace BattleClient.Logic.Event
{
	/// <summary>
	/// What a battle character tells its views.
	/// </summary>
	public enum CharacterEvent
	{
		OnSelectCommand,
		OnUseSkill,
		OnDamage,
		OnHeal,
		OnPlasmaBirth,
	}
}
