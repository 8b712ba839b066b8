/*
 * Session reply; SessionId comes from the JSON key "session_id".
 */
using JsonFx;

namespace Sollevik {
	public class Session {
		public Session() {}

		[JsonName("session_id")]
		public string SessionId { get; set; }
	}
} // namespace Sollevik
