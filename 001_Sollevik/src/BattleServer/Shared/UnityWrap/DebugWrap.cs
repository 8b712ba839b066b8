using System;

namespace BattleServer.Shared.UnityWrap
{
	/// <summary>
	/// The log, through Unity's.
	/// </summary>
	public static class DebugWrap
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}

		public static void LogException(Exception exception)
		{
			UnityEngine.Debug.LogException(exception);
		}
	}
}
