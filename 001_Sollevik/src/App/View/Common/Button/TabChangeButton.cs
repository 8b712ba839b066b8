using System.Collections;
using App.Controller;
using App.Util;
using Sy.Util;

namespace App.View.Common.Button
{
	/// <summary>
	/// A tab's button: raises its tab in the TabManager above it and loads the tab's controller.
	/// </summary>
	public class TabChangeButton : ButtonBase
	{
		public int tabIndex;
		public TabController tab;

		public IEnumerator LoadTab(ControllerRequest request)
		{
			yield return CoroutineWrapper.BeginCoroutine(Global.SceneManager.LoadTab(tab, request), this);
		}

		private void OnClick()
		{
			if (!buttonEnabled)
			{
				return;
			}
			SyAudio.PlaySystemSE("sys_shorttap");
			OnClickWithoutSE();
		}

		public void OnClickWithoutSE()
		{
			GetComponentInParent<TabManager>().ResetTabsPosition(tabIndex, false);
			CoroutineWrapper.BeginCoroutine(LoadTab(null), this);
		}
	}
}
