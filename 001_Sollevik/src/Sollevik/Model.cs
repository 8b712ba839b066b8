namespace Sollevik {
	public class Model {
		public Model() {}
	}
} // namespace Sollevik
