namespace BattleServer.Shared.Util
{
	public static class Util
	{
		/// <summary>
		/// Joins two parts of a resource path with one '/'.
		/// </summary>
		public static string PathCombine(string path1, string path2)
		{
			if (string.IsNullOrEmpty(path1))
			{
				return path2;
			}
			if (string.IsNullOrEmpty(path2))
			{
				return path1;
			}
			return path1.TrimEnd('/') + "/" + path2.TrimStart('/');
		}
	}
}
