namespace Sollevik {
	public class InheritCode {
		public InheritCode() {}
	}
} // namespace Sollevik
