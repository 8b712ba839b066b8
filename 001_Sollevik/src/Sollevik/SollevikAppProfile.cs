/*
 * Models one application's profile for a guid. It holds the app id, level, nickname, profile and
 * avatar URLs and birthday, all as strings, plus a list of Param entries. Param sits in a nested
 * namespace, so AppProfile refers to it by its full name.
 */
using System;
using JsonFx;
using System.Collections.Generic;

namespace Sollevik {
	public class AppProfile {
		public AppProfile() {}
				
		[JsonName("guid")]
		public string Guid { get; set; }
		
		[JsonName("app_id")]
		public string AppId { get; set; }
		
		[JsonName("level")]
		public string Level { get; set; }
		
		[JsonName("nickname")]
		public string Nickname { get; set; }
		
		[JsonName("url")]
		public string Url { get; set; }
		
		[JsonName("avatar_url")]
		public string AvatarUrl { get; set; }
		
		[JsonName("birthday")]
		public string Birthday { get; set; }
		
		[JsonName("params")]
		public List<Sollevik.AppProfileModel.Param> Params { get; set; }
	}
} // namespace Sollevik

namespace Sollevik.AppProfileModel {
	/// <summary>
	/// One key, value and label triple. Nothing here checks that keys are unique within a profile's
	/// list.
	/// </summary>
	public class Param {
		public Param() {}
				
		[JsonName("key")]
		public string Key { get; set; }
		
		[JsonName("value")]
		public string Value { get; set; }
		
		[JsonName("label")]
		public string Label { get; set; }
	}
} // namespace Sollevik.AppProfileModel
