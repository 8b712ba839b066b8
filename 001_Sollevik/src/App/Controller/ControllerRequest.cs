using System.Collections.Generic;

namespace App.Controller
{
	/// <summary>
	/// Values handed to a controller on Load, by key.
	/// </summary>
	public class ControllerRequest
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// A request from key, value, key, value, ...
		/// </summary>
		public static ControllerRequest Create(object[] keyValuePairs)
		{
			var request = new ControllerRequest();
			for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
			{
				request.values[(string)keyValuePairs[i]] = keyValuePairs[i + 1];
			}
			return request;
		}

		/// <summary>
		/// The value under the key; default when it is missing or of another type.
		/// </summary>
		public T Get<T>(string key)
		{
			object value;
			if (values.TryGetValue(key, out value) && value is T)
			{
				return (T)value;
			}
			return default(T);
		}
	}
}
