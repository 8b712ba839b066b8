namespace BattleServer.Shared.UnityWrap
{
	/// <summary>
	/// Logging for code shared with the battle server, which runs without Unity.
	/// </summary>
	public static class DebugWrap
	{
		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
