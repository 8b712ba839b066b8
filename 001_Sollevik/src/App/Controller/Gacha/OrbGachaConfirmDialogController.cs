using System;
using System.Collections;
using App.Model;
using App.Model.Feature;
using UnityEngine;

namespace App.Controller.Gacha
{
	/// <summary>
	/// Asks before a draw (Prefabs.OrbGachaConfirmDialog): the draw's title, what it costs and what
	/// the player holds. OK runs the request's "process"; "onClose" runs whenever it closes.
	/// </summary>
	public class OrbGachaConfirmDialogController : DialogController
	{
		[SerializeField] private UILabel title;
		[SerializeField] private UILabel cost;
		[SerializeField] private UILabel stock;
		[SerializeField] private UISprite ticketIcon;

		private Action process;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			process = request.Get<Action>("process");
			var onClose = request.Get<Action>("onClose");
			onCloseStart = () => { if (onClose != null) onClose(); };

			var info = request.Get<PayInfo>("payinfo");
			title.text = request.Get<string>("title");
			cost.text = info.needAmount.ToString();
			stock.text = info.stockAmount.ToString();

			var ticketImage = request.Get<string>("ticketImage");
			var isTicket = info.type == App.Model.Feature.Gacha.PayType.ticket;
			ticketIcon.gameObject.SetActive(isTicket);
			if (isTicket)
			{
				ticketIcon.atlas = new Item().GetAtlas(ticketImage);
				ticketIcon.spriteName = ticketImage;
			}
			yield break;
		}

		public void OnClickOkButton()
		{
			Close();
			process();
		}
	}
}
