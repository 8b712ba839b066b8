using System;
using System.Collections;
using App.Util;
using App.View.Common;

namespace App.Controller
{
	/// <summary>
	/// The shared confirm dialogs ConfirmDialogManager opens (ConfirmDialog, MiniAlertDialog): a title, a
	/// note, a yes and a no button; each button closes the dialog, then runs its answer.
	/// </summary>
	public class ConfirmDialogController : DialogController
	{
		public TextView title;
		public TextView confirm;
		public TextView yesButtonText;
		public TextView noButtonText;

		private Func<IEnumerator> onOk;
		private Func<IEnumerator> onCancel;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			SetText(title, request.Get<string>("TitleText"));
			SetText(confirm, request.Get<string>("ConfirmText"));
			SetText(yesButtonText, request.Get<string>("YesButtonText"));
			SetText(noButtonText, request.Get<string>("NoButtonText"));
			onOk = request.Get<Func<IEnumerator>>("onOk");
			onCancel = request.Get<Func<IEnumerator>>("onCancel");
			yield break;
		}

		public void OnClickYesButton()
		{
			Answer(onOk);
		}

		public void OnClickNoButton()
		{
			Answer(onCancel);
		}

		private static void SetText(TextView view, string text)
		{
			if (view != null)
			{
				view.text = text;
			}
		}

		private void Answer(Func<IEnumerator> answer)
		{
			Close(true);
			if (answer != null)
			{
				CoroutineWrapper.BeginCoroutine(answer());
			}
		}
	}
}
