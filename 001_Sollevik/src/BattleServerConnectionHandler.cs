using System.Collections.Generic;

/// <summary>
/// The connection to the battle server.
/// </summary>
public static class BattleServerConnectionHandler
{
	public enum ServerType
	{
		Local,
	}

	/// <summary>
	/// The names of the objects the connection keeps; they outlive the return to the title.
	/// </summary>
	public static readonly List<string> ServerObjectNames = new List<string>();

	public static ServerType CurrentServerType { get; private set; }

	/// <summary>
	/// The battle server run in this process, which the Local type talks to.
	/// </summary>
	public static readonly BattleServer.Logic.LocalBattleServer LocalBattleServer = new BattleServer.Logic.LocalBattleServer();

	public static void SelectServerType(ServerType type)
	{
		CurrentServerType = type;
	}
}
