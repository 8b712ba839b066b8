namespace BattleServer.Shared.Message
{
	/// <summary>
	/// A user as sent to the battle server: the status its battle parameters are made from.
	/// </summary>
	[System.Serializable]
	public class BattleUserStatus : App.Model.Users.UserStatus
	{
	}
}
