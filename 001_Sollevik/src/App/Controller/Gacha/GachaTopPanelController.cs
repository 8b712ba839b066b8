using System.Collections;
using System.Collections.Generic;
using App.Model.Feature;
using App.Service;
using App.Util;
using UnityEngine;

namespace App.Controller.Gacha
{
	/// <summary>
	/// The gacha panel: loads the draws and events, opens the gacha screen on the draw the request
	/// names ("gachaId"), and draws.
	/// </summary>
	public class GachaTopPanelController : PanelController
	{
		[SerializeField] private GachaTopController gachaTopController;

		public GachaTopController GachaTopController
		{
			get { return gachaTopController; }
		}

		/// <summary>
		/// The draw OnClickGacha draws from.
		/// </summary>
		public App.Model.Feature.Gacha currentGacha;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return CoroutineWrapper.BeginCoroutine(Global.GachaService.RequestList(0));
			yield return CoroutineWrapper.BeginCoroutine(Global.FeatureService.RequestList());
			gachaTopController.Initialize(request.Get<int>("gachaId"));
		}

		public override IEnumerator OnUnload()
		{
			gachaTopController.Unload();
			yield break;
		}

		/// <summary>
		/// Draws currentGacha with the pay option, then brings the player, the draws and the screen
		/// up to date.
		/// </summary>
		public IEnumerator OnClickGacha(PayInfo info)
		{
			var url = "/gacha/draw";
			var data = new Dictionary<string, string>();
			data.Add("id", currentGacha.id.ToString());
			data.Add("type", info.type.ToString());
			data.Add("count", info.count.ToString());

			var client = new VoidHttpClient(url);
			yield return client.Execute(data);

			yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(false));
			yield return CoroutineWrapper.BeginCoroutine(Global.GachaService.RequestList(0));
			OnCloseShopDialogEvent();
		}

		/// <summary>
		/// Brings the screen back after a dialog that may have changed the draws or the player's
		/// currency closes.
		/// </summary>
		public void OnCloseShopDialogEvent()
		{
			gachaTopController.ResumeGachaTop();
			gachaTopController.UpdateHeader();
		}
	}
}
