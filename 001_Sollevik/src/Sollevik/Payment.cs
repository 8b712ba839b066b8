/*
 * Paid count from "paid_quantity"; stays zero when the key is absent.
 */
using JsonFx;

namespace Sollevik {
	public class Payment {
		public Payment() {}

		[JsonName("paid_quantity")]
		public int PaidQuantity { get; set; }
	}
} // namespace Sollevik
