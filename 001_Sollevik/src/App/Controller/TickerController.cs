namespace App.Controller
{
	/// <summary>
	/// The ticker dialog; SceneManager keeps the avatars shown and DialogIsActive ignores it.
	/// </summary>
	public class TickerController : DialogController
	{
	}
}
