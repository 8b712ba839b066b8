namespace App.View.Common.Animation
{
	/// <summary>
	/// The indicator shown while a panel changes.
	/// </summary>
	public class Indicator
	{
		public enum Type
		{
			Transition,
			TipsBattle,
		}
	}
}
