/*
 * Describes one push token record: the uiid and guid ids, the platform, the token itself, and the
 * insert and last-modified dates, all held as plain strings.
 */
using System;
using JsonFx;

namespace Sollevik {
	public class PushToken {
		public PushToken() {}

    [JsonName("uiid")]
    public string Uiid { get; set; }

    [JsonName("guid")]
    public string Guid { get; set; }

    [JsonName("platform")]
    public string Platform { get; set; }

    [JsonName("token")]
    public string Token { get; set; }

    [JsonName("ins_date")]
    public string InsDate { get; set; }

    [JsonName("last_mod_date")]
    public string LastModDate { get; set; }
	}
} // namespace Sollevik
