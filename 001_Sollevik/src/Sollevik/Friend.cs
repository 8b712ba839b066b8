/*
 * Links a guid to a friend guid, with apps and externals as string-keyed maps whose values stay
 * untyped objects.
 */
using System;
using JsonFx;
using System.Collections.Generic;

namespace Sollevik {
	public class Friend {
		public Friend() {}
				
		[JsonName("guid")]
		public string Guid { get; set; }
		
		[JsonName("friend_guid")]
		public string FriendGuid { get; set; }
		
		[JsonName("apps")]
		public Dictionary<string, object> Apps { get; set; }
		
		[JsonName("externals")]
		public Dictionary<string, object> Externals { get; set; }
	}
} // namespace Sollevik
