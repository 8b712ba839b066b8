namespace Sollevik {
	public class AgeVerification {
		public AgeVerification() {}
	}
} // namespace Sollevik
