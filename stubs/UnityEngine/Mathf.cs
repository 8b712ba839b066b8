// Stand-in for Unity (UnityEngine): Mathf, the members called.
namespace UnityEngine
{
	public static class Mathf
	{
		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}
	}
}
