namespace Sollevik {
	public class Balance {
		public Balance() {}
	}
} // namespace Sollevik
