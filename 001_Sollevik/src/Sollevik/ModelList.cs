/*
 * Wraps a JSON reply whose "list" array holds the T items.
 */
using JsonFx;

namespace Sollevik {
	public class ModelList<T> {
		public ModelList() {}

		[JsonName("list")]
		public T[] List { get; set; }
	}
} // namespace Sollevik
