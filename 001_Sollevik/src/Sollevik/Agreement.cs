/*
 * JSON reply whose only field, Type, is read from the "type" key.
 */
using JsonFx;

namespace Sollevik {
	public class Agreement {
		public Agreement() {}

		[JsonName("type")]
		public string Type { get; set; }
	}
} // namespace Sollevik
