namespace App.Model
{
	/// <summary>
	/// A label to show: a format, the localization key of what it names, and the value.
	/// </summary>
	public class SkillLabelInfo
	{
		public string format;
		public string key;
		public string value;

		public SkillLabelInfo(string format, string key, string value)
		{
			this.format = format;
			this.key = key;
			this.value = value;
		}
	}
}
