using System.Collections;
using App.Util;
using App.View.Common.Button;

namespace App.Controller
{
	public class DialogController : ControllerBase
	{
		public delegate void OnCloseStart();

		public OnCloseStart onCloseStart;

		/// <summary>
		/// Off while an action of the dialog runs; SceneManager turns it on after every load.
		/// </summary>
		public ButtonBase closeDialogButton;

		public UIPanel[] panels;

		/// <summary>
		/// Closes the dialog; unless forced, not while its close button is off.
		/// </summary>
		public void Close(bool force = false)
		{
			if (closeDialogButton != null)
			{
				if (!force && !closeDialogButton.buttonEnabled)
				{
					return;
				}
				closeDialogButton.buttonEnabled = false;
			}
			if (onCloseStart != null)
			{
				onCloseStart();
			}
			Global.SceneManager.CloseDialog(this);
		}

		public IEnumerator UnloadAnimationRoutine()
		{
			yield return UnloadAnimation();
			yield return OnUnloadAnimationCompleted();
		}

		protected virtual IEnumerator OnUnloadAnimationCompleted()
		{
			Global.SceneManager.SwapDialogBackgroundDepth();
			Global.SceneManager.DisableDialog(this);
			yield break;
		}
	}
}
