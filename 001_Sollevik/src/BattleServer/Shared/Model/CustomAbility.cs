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

		/// <summary>
		/// A module without a custom_buff key holds an empty one, which grants nothing.
		/// </summary>
		public bool IsEmpty
		{
			get { return Value == 0; }
		}

		public virtual string IconName
		{
			get { return string.Empty; }
		}

		public virtual string StartEffectName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// This stand-in caches no commands; the call leaves the buff as it is.
		/// </summary>
		public void ClearCommandCache()
		{
		}
	}
}
