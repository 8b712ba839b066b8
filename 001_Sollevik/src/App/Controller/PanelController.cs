using UnityEngine;

namespace App.Controller
{
	public class PanelController : ControllerBase
	{
		public override YieldInstruction Load(ControllerRequest request)
		{
			Global.SceneManager.RegistPanel(this);
			return base.Load(request);
		}

		/// <summary>
		/// Loads the panel again with a new request while it stays the current one.
		/// </summary>
		public void Reload(ControllerRequest request)
		{
			Load(request);
		}
	}
}
