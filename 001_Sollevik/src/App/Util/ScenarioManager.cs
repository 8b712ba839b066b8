using App.Model;

namespace App.Util
{
	/// <summary>
	/// Runs the scenarios against the player's own user as last loaded.
	/// </summary>
	public class ScenarioManager
	{
		private User user;

		public void updateUserData()
		{
			user = Global.UserService.OwnUser;
		}
	}
}
