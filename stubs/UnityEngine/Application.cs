// Stand-in for Unity (UnityEngine): Application, the data folder the host sets.
namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get; set; } = "";
	}
}
