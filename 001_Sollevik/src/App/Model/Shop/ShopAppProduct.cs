/*
 * Converts purchasable products from a Sollevik product list into AppProduct objects. The results
 * go into one static list shared by all callers, and each rebuild replaces the list's contents.
 */
using System.Collections.Generic;
using Sollevik;

namespace App.Model.Shop
{
	// 現金で購入できるプロダクトリスト
	public class ShopAppProducts
	{
		/// <summary>現在のリスト</summary>
		public static readonly List<AppProduct> List = new List<AppProduct>();

		/// <summary>現在の商品リストの情報を作成する</summary>
		public static void FromPurchaseProductList(Sollevik.ModelList<Sollevik.Product> productList)
		{
			// Clearing first means the list reflects only the latest product list passed in, with
			// no leftovers from earlier calls.
			List.Clear();
			foreach(var product in productList.List)
			{
				List.Add(new AppProduct(product));
			}
		}
	}

	// 現金で購入できるプロダクト
	public class AppProduct : ModelBase
	{
		/// <summary>
		/// Copies every value from the source product; the product's Currency becomes the Orb
		/// price.
		/// </summary>
		public AppProduct(Sollevik.Product product)
		{
			this.ProductId		= product.ProductId;
			this.Name			= product.Name;
			this.Payment		= product.Payment;
			this.Orb			= product.Currency;
			this.PurchaseType	= product.PurchaseType;
			this.EndDate		= product.EndDate;
			this.PurchaseCount	= product.PurchaseCount;
			this.PurchaseCountMax	= product.PurchaseCountMax;
		}

		/// <summary>id</summary>
		public string ProductId { get; protected set; }
		/// <summary>商品名</summary>
		public string Name { get; protected set; }
		/// <summary>現金の値段</summary>
		public int Payment { get; protected set; }
		/// <summary>オーブの値段</summary>
		public int Orb { get; protected set; }

		public string PurchaseType { get; protected set; }
		public string EndDate { get; protected set; }
		public int PurchaseCount { get; protected set; }
		public int PurchaseCountMax { get; protected set; }
	}
}
