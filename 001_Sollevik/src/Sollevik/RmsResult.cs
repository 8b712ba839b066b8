/*
 * Wraps one boolean read from the JSON key result.
 */
using JsonFx;

namespace Sollevik {
	public class RmsResult {
		public RmsResult() {}
		
		[JsonName("result")]
		public bool Result { get; set; }
	}

} // namespace Sollevik
