using JsonFx;

namespace Sollevik {
	/// <summary>
	/// Payment starts empty, so nothing counts as paid unless the reply says so.
	/// </summary>
	public class CurrencyInfo {
		public CurrencyInfo() {
			Payment = new Payment();
		}

		[JsonName("payment")]
		public Payment Payment { get; set; }
	}
} // namespace Sollevik
