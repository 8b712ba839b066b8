namespace App.View.Common
{
	public class TextView : UILabel
	{
	}
}
