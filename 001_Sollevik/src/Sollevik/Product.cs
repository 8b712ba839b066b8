using JsonFx;

namespace Sollevik {
	/// <summary>
	/// Payment is the cash price and Currency the amount of currency the product gives.
	/// </summary>
	public class Product {
		public Product() {}

		[JsonName("product_id")]
		public string ProductId { get; set; }

		[JsonName("name")]
		public string Name { get; set; }

		[JsonName("payment")]
		public int Payment { get; set; }

		[JsonName("currency")]
		public int Currency { get; set; }

		[JsonName("purchase_type")]
		public string PurchaseType { get; set; }

		[JsonName("end_date")]
		public string EndDate { get; set; }

		[JsonName("purchase_count")]
		public int PurchaseCount { get; set; }

		[JsonName("purchase_count_max")]
		public int PurchaseCountMax { get; set; }
	}
} // namespace Sollevik
