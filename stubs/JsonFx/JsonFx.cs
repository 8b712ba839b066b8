// Stand-in for the JsonFx JSON library (namespace JsonFx), handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx
{
	/// <summary>
	/// Reading parses the text into a JToken first. Targets typed object or Hashtable get the
	/// untyped shapes built here, and every other type goes to one shared Newtonsoft serializer
	/// whose resolver applies JsonName and JsonIgnore. Parse, argument, cast and format failures
	/// come back wrapped in JsonDeserializationException, and any other exception passes through as
	/// it is.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum | AttributeTargets.Class)]
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute() { }
		public JsonNameAttribute(string name) { Name = name; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnoreAttribute : Attribute { }

	public class JsonDeserializationException : Exception
	{
		public JsonDeserializationException(string message, Exception inner) : base(message, inner) { }
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value, typeof(T));
		}

		public static object Deserialize(string value, Type type)
		{
			try
			{
				var token = JToken.Parse(value);
				return ToObject(token, type);
			}
			catch (Exception ex) when (ex is JsonException || ex is ArgumentException || ex is InvalidCastException || ex is FormatException)
			{
				throw new JsonDeserializationException(ex.Message, ex);
			}
		}

		internal static object ToObject(JToken token, Type type)
		{
			if (token == null || token.Type == JTokenType.Null)
				return null;
			if (type == typeof(object))
				return Untyped(token);
			if (type == typeof(Hashtable) && token is JObject obj)
			{
				var table = new Hashtable();
				foreach (var p in obj.Properties())
					table[p.Name] = Untyped(p.Value);
				return table;
			}
			return token.ToObject(type, JsonFxSettings.Serializer);
		}

		// Untyped JSON becomes what JsonFx gives: objects as Dictionary<string,object>, arrays as object[],
		// whole numbers as int (long when too big), other numbers as double.
		internal static object Untyped(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in ((JObject)token).Properties())
						dict[p.Name] = Untyped(p.Value);
					return dict;
				case JTokenType.Array:
					var array = (JArray)token;
					var items = new object[array.Count];
					for (int i = 0; i < items.Length; i++)
						items[i] = Untyped(array[i]);
					return items;
				case JTokenType.Integer:
					long l = token.Value<long>();
					return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				case JTokenType.Boolean:
					return token.Value<bool>();
				default:
					return token.Value<string>();
			}
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
		}
	}

	internal static class JsonFxSettings
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			Converters = { new Newtonsoft.Json.Converters.StringEnumConverter(), new UntypedConverter() },
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};
		internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

		// Public fields and properties under their JsonName; JsonIgnore, or a property without a setter, leaves a member out.
		class Resolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				var name = member.GetCustomAttribute<JsonNameAttribute>();
				if (name != null && !string.IsNullOrEmpty(name.Name))
					property.PropertyName = name.Name;
				if (member.GetCustomAttribute<JsonIgnoreAttribute>() != null || (member as PropertyInfo)?.CanWrite == false)
					property.Ignored = true;
				return property;
			}
		}

		// Members typed object (or Hashtable) get JsonFx's untyped shapes, not JToken.
		class UntypedConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object) || objectType == typeof(Hashtable);
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return JsonReader.ToObject(JToken.Load(reader), objectType);
			}

			public override bool CanWrite { get { return false; } }

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}
	}
}
