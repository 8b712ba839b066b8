using System.Collections.Generic;

/// <summary>
/// The connection to the battle server.
/// </summary>
public static class BattleServerConnectionHandler
{
	/// <summary>
	/// The names of the objects the connection keeps; they outlive the return to the title.
	/// </summary>
	public static readonly List<string> ServerObjectNames = new List<string>();
}
