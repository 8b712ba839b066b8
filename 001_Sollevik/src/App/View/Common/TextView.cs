namespace App.View.Common
{
	public class TextView : UILabel
	{
		public TextViewSetting.EffectPreset effectPreset { get; set; }
	}
}
