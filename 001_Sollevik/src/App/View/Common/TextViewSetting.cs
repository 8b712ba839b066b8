namespace App.View.Common
{
	/// <summary>
	/// The text colours and effects a TextView is drawn with.
	/// </summary>
	public class TextViewSetting
	{
		public enum FontColor
		{
			White,
			LightGreen,
			Red,
			DarkBlue
		}

		public enum EffectPreset
		{
			Outline1,
			Outline3,
			Outline4,
			Outline5
		}
	}
}
