/*
 * Pairs a name string with the font color used to show it.
 */
using App.View.Common;

public class JobShortNameModel : App.Model.ModelBase
{

	public string name;
	public TextViewSetting.FontColor color;

	public JobShortNameModel(string name, TextViewSetting.FontColor color)
	{
		this.name = name;
		this.color = color;
	}
}
