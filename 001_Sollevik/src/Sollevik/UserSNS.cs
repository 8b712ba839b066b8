using System.Collections.Generic;
using JsonFx;

namespace Sollevik {
	/// <summary>
	/// Credential is the raw table from the JSON; SnsHandler fills CredentialsObj from its "tokens".
	/// </summary>
	public class UserSNS {
		public UserSNS() {}

		[JsonName("credential")]
		public Dictionary<string, object> Credential { get; set; }

		[JsonIgnore]
		public Sollevik.UserSNSModel.Credential CredentialsObj { get; set; }
	}
} // namespace Sollevik
