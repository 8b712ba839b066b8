/*
 * Defines avatar color master rows for the eye, hair, skin and artifact parts. Each AvatarColor
 * row keeps its payload in the shared AvatarColorContents shape. DeserializeContents serializes
 * that payload to JSON and reads it back as the requested nested color type. GetMaster fetches a
 * row by id and part from the cacher and converts it in one step. Open and close dates are stored
 * as strings and parsed each time they are read.
 */
using BattleServer.Shared.Model;
using BattleServer.Shared.Logic;
using System;
using BattleServer.Shared.Util;

namespace App.Model.Master
{
	[Serializable]
	public class AvatarColorContents
	{
		/// <summary>サムネイル画像</summary>
		public string thumbnail;
		public string color;
	}
	[Serializable]
	public class AvatarColor : ModelBase
	{
		/// <summary>
		/// アバター類種類定義
		/// </summary>
		public enum AvatarColorPart
		{
			eye,
			hair,
			skin,
			artifact
		}

		/// <summary>眼の色定義</summary>
		[Serializable]
		public class EyeColor : ModelBase
		{
			public int id;
			public string color;
			public string thumbnail;
		}
		/// <summary>肌の色定義</summary>
		[Serializable]
		public class SkinColor : ModelBase
		{
			public int id;
			public string color;
			public string thumbnail;
		}

		/// <summary>髪の色定義</summary>
		[Serializable]
		public class HairColor : ModelBase
		{
			public int id;
			public string color;
			public string thumbnail;
		}

		/// <summary>衣装の色定義</summary>
		[Serializable]
		public class ArtifactColor : ModelBase
		{
			public int id;
			public string color;
			public string thumbnail;
		}

		/// <summary>
		/// SQL定義用
		/// </summary>
		[JsonFx.JsonName(Name = "open_date")]
		public string openDateString;
		/// <summary>
		/// SQL定義用
		/// </summary>
		[JsonFx.JsonName(Name = "close_date")]
		public string closeDateString;

		public int id;
		public int is_player;
		public AvatarColorPart parts;
		/// <summary>
		/// EyeColor,HairColor,SkinColor,ArtifactColorのいずれか
		/// </summary>
		public AvatarColorContents contents;

		/// <summary>
		/// 公開日
		/// </summary>
		public DateTime open_date
		{
			get
			{
				// Parsed on every read with DateTime.Parse, which uses the current culture and
				// throws on null or malformed text.
				return DateTime.Parse(openDateString);
			}
		}

		/// <summary>
		/// 閉鎖日
		/// </summary>
		public DateTime close_date
		{
			get
			{
				return DateTime.Parse(closeDateString);
			}
		}

		public T DeserializeContents<T>()
		{
			// Round-trips through JSON so the contents can be read as EyeColor, HairColor,
			// SkinColor or ArtifactColor; the payload carries only thumbnail and color for T to
			// receive.
			return JsonSerializer.Deserialize<T>(JsonFx.JsonWriter.Serialize(contents));
		}

		/// <summary>
		/// 指定IDと種類のマスターの内容を取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static T GetMaster<T>(int id, AvatarColorPart avatarColorPart)
		{
			// Looks the row up by id together with part, then converts its contents to the
			// requested type.
			var master = ArrayMasterCacher<AvatarColorCacher, AvatarColor>.Instance().FindFromID(id, avatarColorPart);
			return master.DeserializeContents<T>();
		}
	}
}
