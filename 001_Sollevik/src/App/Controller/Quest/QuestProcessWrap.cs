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
	}
}
