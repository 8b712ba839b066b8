using UnityEngine;

namespace App.Controller
{
	public class TabController : ControllerBase
	{
		/// <summary>
		/// The controller the tab belongs to: the nearest one above it.
		/// </summary>
		public ControllerBase GetParentController()
		{
			return transform.parent.GetComponentInParent<ControllerBase>();
		}

		public override YieldInstruction Load(ControllerRequest request)
		{
			Global.SceneManager.RegistTab(this);
			return base.Load(request);
		}
	}
}
