using System.Collections.Generic;
using UnityEngine;

namespace App.Controller
{
	/// <summary>
	/// Hands a controller's values to the views under it.
	/// </summary>
	public class Dispatcher
	{
		private readonly Component owner;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Dispatcher(Component owner)
		{
			this.owner = owner;
		}

		public void Set(string key, object value)
		{
			values[key] = value;
		}

		/// <summary>
		/// Sends OnNotify with the values to every object under the owner.
		/// </summary>
		public void Notify()
		{
			foreach (var t in owner.GetComponentsInChildren<Transform>())
			{
				t.SendMessage("OnNotify", values, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
