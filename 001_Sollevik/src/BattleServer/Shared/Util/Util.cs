namespace BattleServer.Shared.Util
{
	public static class Util
	{
		/// <summary>
		/// Joins resource path parts with '/', as Unity resource paths are written.
		/// </summary>
		public static string PathCombine(string path1, string path2)
		{
			return System.IO.Path.Combine(path1, path2).Replace('\\', '/');
		}
	}
}
