using UnityEngine;

namespace App.View.Common.Button
{
	/// <summary>
	/// A button that can be switched off; while off, its UIButton takes no clicks.
	/// </summary>
	public class ButtonBase : MonoBehaviour
	{
		private UIButton button;
		private bool isEnabled = true;

		public virtual void Awake()
		{
			button = GetComponent<UIButton>();
			buttonEnabled = isEnabled;
		}

		public bool buttonEnabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				if (button != null)
				{
					button.enabled = value;
				}
			}
		}

		public string Text
		{
			set { GetComponentInChildren<UILabel>().text = value; }
		}
	}
}
