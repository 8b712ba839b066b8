using BattleClient.Logic;

namespace App.Controller.Quest
{
	/// <summary>
	/// What the quest's views ask of the running quest.
	/// </summary>
	public static class QuestProcessWrap
	{
		public static QuestProcessController Controller { get; private set; }

		/// <summary>
		/// The effect the quest camera shows ("GameOver", "Continue"); null for none.
		/// </summary>
		public static string CameraEffect { get; private set; }

		/// <summary>
		/// Whether this player leads the party; the quest sets it when it starts.
		/// </summary>
		public static bool IsLeader { get; set; }

		/// <summary>
		/// The orbs the player owns.
		/// </summary>
		public static int Orb
		{
			get { return Global.UserService.OwnUser.orb; }
		}

		/// <summary>
		/// A quest panel starts: the client gets a fresh battle room for it.
		/// </summary>
		public static void Initialize(QuestProcessController controller)
		{
			Controller = controller;
			Room.Instance.Clear();
		}

		public static void Release()
		{
			Controller = null;
		}

		public static void SetCameraEffect(string name)
		{
			CameraEffect = name;
		}
	}
}
