namespace App.View.Animation
{
	public class PanelAnimation : ControllerAnimation
	{
		/// <summary>
		/// The indicator shown while the panel changes.
		/// </summary>
		public App.View.Common.Animation.Indicator.Type type;
	}
}
