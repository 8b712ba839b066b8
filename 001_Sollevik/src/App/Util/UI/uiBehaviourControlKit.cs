using UnityEngine;

namespace App.Util.UI
{
	/// <summary>
	/// Shows or hides a part of a screen.
	/// </summary>
	public class uiBehaviourControlKit : MonoBehaviour
	{
		public bool active
		{
			set { gameObject.SetActive(value); }
		}
	}
}
