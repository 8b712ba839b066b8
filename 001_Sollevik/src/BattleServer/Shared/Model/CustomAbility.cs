using BattleServer.Logic;

namespace BattleServer.Shared.Model
{
	/// <summary>
	/// An ability a skill module grants as its custom buff.
	/// </summary>
	[System.Serializable]
	public class CustomAbility : Ability
	{
		public CustomAbility() : base(StatusType.Custom, 0, null)
		{
		}

		public CustomAbility(StatusType type, int value, object source) : base(type, value, source)
		{
		}
	}
}
