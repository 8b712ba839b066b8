using System;

namespace BattleServer.Shared.UnityWrap
{
	/// <summary>
	/// The log, through Unity's.
	/// </summary>
	public static class DebugWrap
	{
		/// <summary>
		/// An error goes to the error log.
		/// </summary>
		public static void Log(object message, bool error = false)
		{
			if (error)
			{
				LogError(message);
				return;
			}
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
