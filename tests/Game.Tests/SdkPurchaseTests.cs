using System;
using App.Model.Shop;
using App.Util;
using Sollevik;
using Xunit;
using GameObject = UnityEngine.GameObject;
using PlayerLoop = UnityEngine.PlayerLoop;

namespace Game.Tests
{
	// App.Util.Purchase, the game's bridge to the SDK's purchase service.
	[Collection("PlayerLoop")]
	public class SdkPurchaseTests
	{
		public SdkPurchaseTests()
		{
			PlayerLoop.Reset();
			UnityEngine.Application.dataPath = SdkTests.Assets;
		}

		[Fact]
		public void APurchaseNobodyAnswersEndsUnpaidAfterTheWait()
		{
			bool paid = false;
			Purchase.Execute("orb_100", info => paid = true);
			PlayerLoop.Run(30);
			Assert.False(Purchase.isDone);
			PlayerLoop.Run(300);
			Assert.True(Purchase.isDone);
			Assert.False(paid);
		}

		[Fact]
		public void TheProductListFillsShopAppProducts()
		{
			new GameObject("PurchaseHandler").AddComponent<PurchaseHandler>();
			ShopAppProducts.List.Clear();
			Purchase.LoadProductList();
			Assert.True(Purchase.isDone);
			Assert.NotEmpty(ShopAppProducts.List);
			Assert.All(ShopAppProducts.List, p => Assert.NotEmpty(p.ProductId));
		}
	}
}
