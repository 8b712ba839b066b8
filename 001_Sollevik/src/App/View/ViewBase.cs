using App.Controller;
using UnityEngine;

namespace App.View
{
	/// <summary>
	/// A view inside a screen; it knows the controller of the screen it sits in.
	/// </summary>
	public class ViewBase : MonoBehaviour
	{
		public ControllerBase GetController()
		{
			return GetComponentInParent<ControllerBase>();
		}
	}
}
