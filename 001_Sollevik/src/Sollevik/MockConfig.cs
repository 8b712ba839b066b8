/*
 * Holds three mock failure rates read from JSON, and IsNull is true only when all three are
 * exactly zero.
 */
using JsonFx;

namespace Sollevik {
	public class MockConfig {
		public MockConfig() {
		}
		
		[JsonName("applicationErrorRate")]
		public float ApplicationErrorRate { get; set; }
		
		[JsonName("networkErrorRate")]
		public float NetworkErrorRate { get; set; }
		
		[JsonName("userCancelRate")]
		public float UserCancelRate { get; set; }
		
		public bool IsNull() {
			return ApplicationErrorRate == 0 && NetworkErrorRate == 0 && UserCancelRate == 0;
		}
		
		/// <summary>
		/// Step1 to Step3 are running sums that act as cumulative thresholds. For example, rates of
		/// 0.1, 0.2 and 0.3 give 0.1, 0.3 and 0.6.
		/// </summary>
		public float Step1 {
			get { return ApplicationErrorRate; }
		}
		
		public float Step2 {
			get { return ApplicationErrorRate + NetworkErrorRate; }
		}

		public float Step3 {
			get { return ApplicationErrorRate + NetworkErrorRate + UserCancelRate; }
		}
		
		/// <summary>
		/// Adds 100 for each rate above zero and ignores the size of the rate, so rates of 0.1, 0
		/// and 0.5 give 200.
		/// </summary>
		public float TotalRate {
			get {
				float value = 0f;
				if (ApplicationErrorRate > 0) {
					value += 100f;
				}
				if (NetworkErrorRate > 0) {
					value += 100f;
				}
				if (UserCancelRate > 0) {
					value += 100f;
				}
				return value;
			}
		}
	}
} // namespace Sollevik
