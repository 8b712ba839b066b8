// Stand-in for Unity (UnityEngine): Debug, printing to stdout.
namespace UnityEngine
{
	public static class Debug
	{
		public static void LogError(object message)
		{
			System.Console.WriteLine(message);
		}
	}
}
