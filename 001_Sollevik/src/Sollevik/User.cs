/*
 * Holds a user profile as flat strings under snake_case JSON names: the guid, contact and personal
 * details, image references, locale, timezone and website. No value is parsed or checked here, so
 * birthday, gender and codes stay in whatever string form the JSON gives.
 */
using System;
using JsonFx;

namespace Sollevik {
	public class User {
		public User() {}
				
		[JsonName("guid")]
		public string Guid { get; set; }
		
		[JsonName("address")]
		public string Address { get; set; }
		
		[JsonName("bio")]
		public string Bio { get; set; }
		
		[JsonName("birthday")]
		public string Birthday { get; set; }
		
		[JsonName("blood_type")]
		public string BloodType { get; set; }
		
		[JsonName("city_code")]
		public string CityCode { get; set; }
		
		[JsonName("cover_image")]
		public string CoverImage { get; set; }
		
		[JsonName("email")]
		public string Email { get; set; }
		
		[JsonName("first_name")]
		public string FirstName { get; set; }
		
		[JsonName("gender")]
		public string Gender { get; set; }
		
		[JsonName("icon_image")]
		public string IconImage { get; set; }
		
		[JsonName("last_name")]
		public string LastName { get; set; }
		
		[JsonName("locale")]
		public string Locale { get; set; }
		
		[JsonName("nickname")]
		public string Nickname { get; set; }
		
		/// <summary>
		/// The property name TimeZone binds to the single-word JSON key timezone.
		/// </summary>
		[JsonName("timezone")]
		public string TimeZone { get; set; }
		
		[JsonName("website")]
		public string Website { get; set; }
	}
} // namespace Sollevik
