using System;
using UnityEngine;
using Sollevik;
using App.Model.Shop;

namespace App.Util
{
	/// <summary>
	/// The game's side of billing, through the SDK's IPurchaseService. isDone turns true on the
	/// SDK's answer, or once WaitSeconds pass without one; then nothing has been bought.
	/// </summary>
	public static class Purchase
	{
		private const float WaitSeconds = 10f;
		private static bool answered = true;
		private static float deadline;

		public static bool isDone
		{
			get { return answered || Time.time >= deadline; }
		}

		/// <summary>
		/// Fills ShopAppProducts from the store's product list.
		/// </summary>
		public static void LoadProductList()
		{
			Begin();
			Sollevik.Service.GetService<IPurchaseService>().GetProductList(list =>
			{
				ShopAppProducts.FromPurchaseProductList(list);
				answered = true;
			}, OnError);
		}

		/// <summary>
		/// onPurchased runs only when the store reports the purchase.
		/// </summary>
		public static void Execute(string productId, Action<CurrencyInfo> onPurchased)
		{
			Begin();
			Sollevik.Service.GetService<IPurchaseService>().Create(productId, info =>
			{
				answered = true;
				onPurchased(info);
			}, OnError);
		}

		private static void Begin()
		{
			answered = false;
			deadline = Time.time + WaitSeconds;
		}

		private static void OnError(Error error)
		{
			Debug.Log("Purchase failed: " + error.Code + " " + error.Message);
			answered = true;
		}
	}
}
