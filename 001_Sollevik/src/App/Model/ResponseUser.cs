namespace App.Model
{
	/// <summary>
	/// The reply of /user/get.
	/// </summary>
	public class ResponseUser
	{
		public User user;
		public int quest_id;
		public string room_id;
		public Guild guild;
	}
}
