using JsonFx;

namespace Sollevik {
	/// <summary>
	/// The sollevik-web settings: region picks the API host, platform and store are sent as is.
	/// </summary>
	public class WebConfig {
		public WebConfig() {}

		[JsonName("region")]
		public string Region { get; set; }

		[JsonName("platform")]
		public string Platform { get; set; }

		[JsonName("store")]
		public string Store { get; set; }
	}
} // namespace Sollevik
