using App.Controller;
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// Sits on the header beside its controller, so that screens that change the user can have the
	/// header's views read it again.
	/// </summary>
	public class HeaderManager : MonoBehaviour
	{
		private static HeaderManager instance;

		private void Awake()
		{
			instance = this;
		}

		public static void DispatcherNotify()
		{
			if (instance != null)
			{
				instance.GetComponent<ControllerBase>().Dispatcher.Notify();
			}
		}
	}
}
