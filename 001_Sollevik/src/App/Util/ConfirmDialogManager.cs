/*
 * Opens a confirm or alert dialog prefab with localized texts and callbacks, then waits until it
 * closes. Each request stays on controllerStack while its dialog is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller;

namespace App.Util
{
	/// <summary>
	/// Opens the shared confirm dialogs with localized texts and waits until they close.
	/// </summary>
	public class ConfirmDialogManager : SySingleton<ConfirmDialogManager>
	{
		/// <summary>
		/// The requests of the confirm dialogs open, the last on top.
		/// </summary>
		public List<ControllerRequest> controllerStack = new List<ControllerRequest>();

		public IEnumerator ShowDialog(string title, string note, string ok, string cancel, Func<IEnumerator> onOk, Func<IEnumerator> onCancel, bool useBackground)
		{
			// The array alternates each name with its value, so a new field is added as a name and
			// value together.
			var request = ControllerRequest.Create(new object[] {
				"TitleText", Localization.Get(title),
				"ConfirmText", Localization.Get(note),
				"YesButtonText", Localization.Get(ok),
				"NoButtonText", Localization.Get(cancel),
				"onOk", onOk,
				"onCancel", onCancel });
			yield return Show(SceneManager.Prefabs.ConfirmDialog, request, useBackground);
		}

		public IEnumerator ShowDialog(string title, string ok, Func<IEnumerator> onOk, bool useBackground)
		{
			var request = ControllerRequest.Create(new object[] {
				"TitleText", Localization.Get(title),
				"YesButtonText", Localization.Get(ok),
				"onOk", onOk });
			yield return Show(SceneManager.Prefabs.MiniAlertDialog, request, useBackground);
		}

		private IEnumerator Show(SceneManager.Prefabs prefab, ControllerRequest request, bool useBackground)
		{
			controllerStack.Add(request);
			var instance = Global.SceneManager.InstantiatePrefab(prefab);
			yield return CoroutineWrapper.BeginCoroutine(Global.SceneManager.LoadAndWaitDialog(instance.GetComponent<DialogController>(), request, useBackground));
			// Waiting ends once the instance is destroyed or deactivated, which this method never
			// does itself.
			while (instance != null && instance.activeSelf)
			{
				yield return null;
			}
			// Removed by reference, so this request leaves the stack even if a later dialog still
			// sits above it.
			controllerStack.Remove(request);
		}
	}
}
