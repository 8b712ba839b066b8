/*
 * Turns a JSON string into an object of type T through JsonFx's JsonReader.
 */
namespace BattleServer.Shared.Util
{
	public static class JsonSerializer
	{
		public static T Deserialize<T>(string json)
		{
			return JsonFx.JsonReader.Deserialize<T>(json);
		}
	}
}
