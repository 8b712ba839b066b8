/*
 * Plain Token and Secret pair, with no JSON names of its own.
 */
namespace Sollevik.UserSNSModel {
	public class Credential {
		public Credential() {}

		public string Token { get; set; }

		public string Secret { get; set; }
	}
} // namespace Sollevik.UserSNSModel
