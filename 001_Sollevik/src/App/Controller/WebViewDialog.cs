using System.Collections;
using Sollevik;

namespace App.Controller
{
	/// <summary>
	/// Shows the page of "url" in the platform's web view while the dialog is open.
	/// </summary>
	public class WebViewDialog : DialogController
	{
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			Sollevik.Service.GetService<IWebViewService>().Open(name, request.Get<string>("url"));
			yield break;
		}

		public override IEnumerator OnUnload()
		{
			Sollevik.Service.GetService<IWebViewService>().Close(name);
			yield break;
		}
	}
}
