namespace Sollevik {
	public class Terms {
		public Terms() {}
	}
} // namespace Sollevik
