using UnityEngine;

namespace App.Controller.Gacha
{
	/// <summary>
	/// The gacha panel; GachaTopController is the top screen's controller under it.
	/// </summary>
	public class GachaTopPanelController : PanelController
	{
		public MonoBehaviour GachaTopController;
	}
}
