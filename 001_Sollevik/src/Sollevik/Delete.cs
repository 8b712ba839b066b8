/*
 * Carries a single deletion date, kept as a string under del_date.
 */
using JsonFx;

namespace Sollevik {
	public class Delete {
		public Delete() {}
				
		[JsonName("del_date")]
		public string DelDate { get; set; }
	}
} // namespace Sollevik
