/*
 * Defines post payloads for Facebook and Twitter as public string fields, each tagged with its
 * JSON name. Every field, including coordinates and flags such as possiblySensitive and trimUser,
 * is a string, so callers must format numbers and booleans themselves. Each class has a
 * constructor that fills every field and an empty one that leaves them null.
 */
using JsonFx;

namespace Sollevik {
	public class PostFacebook {

		[JsonName("message")]
		public string message;
		
		[JsonName("link")]
		public string link;
		
		[JsonName("picture")]
		public string picture;
		
		[JsonName("name")]
		public string name;
		
		[JsonName("caption")]
		public string caption;
		
		[JsonName("description")]
		public string description;
		
		[JsonName("actions")]
		public string actions;
		
		[JsonName("place")]
		public string place;
		
		[JsonName("tags")]
		public string tags;
		
		[JsonName("privacy")]
		public string privacy;
		
		[JsonName("objectAttachment")]
		public string objectAttachment;

		/// <summary>
		/// Each parameter is assigned to the field of the same name. The this. prefix is needed
		/// because the parameters shadow the fields.
		/// </summary>
		public PostFacebook(
			string message,
			string link,
			string picture,
			string name,
			string caption,
			string description,
			string actions,
			string place,
			string tags,
			string privacy,
			string objectAttachment
		) {
			this.message = message;
			this.link = link;
			this.picture = picture;
			this.name = name;
			this.caption = caption;
			this.description = description;
			this.actions = actions;
			this.place = place;
			this.tags = tags;
			this.privacy = privacy;
			this.objectAttachment = objectAttachment;
		}

		/// <summary>
		/// Leaves all eleven fields null for setting one by one.
		/// </summary>
		public PostFacebook() {}
	}

	public class PostTwitter {

		[JsonName("status")]
		public string status;

		[JsonName("inReplyId")]
		public string inReplyId;
		
		[JsonName("possiblySensitive")]
		public string possiblySensitive;

		[JsonName("lat")]
		public string lat;
		
		[JsonName("lng")]
		public string lng;
		
		[JsonName("placeId")]
		public string placeId;
		
		[JsonName("displayCoordinates")]
		public string displayCoordinates;
		
		[JsonName("trimUser")]
		public string trimUser;
		
		[JsonName("mediaIds")]
		public string mediaIds;
		
		/// <summary>
		/// Takes nine positional strings of the same type, so two swapped arguments still compile.
		/// Keep the call order matched to these parameters.
		/// </summary>
		public PostTwitter(
			string status,
			string inReplyId,
			string possiblySensitive,
			string lat,
			string lng,
			string placeId,
			string displayCoordinates,
			string trimUser,
			string mediaIds
		) {
			this.status = status;
			this.inReplyId = inReplyId;
			this.possiblySensitive = possiblySensitive;
			this.lat = lat;
			this.lng = lng;
			this.placeId = placeId;
			this.displayCoordinates = displayCoordinates;
			this.trimUser = trimUser;
			this.mediaIds = mediaIds;
		}

		/// <summary>
		/// Leaves all nine fields null.
		/// </summary>
		public PostTwitter() {}
	}

} // namespace Sollevik
