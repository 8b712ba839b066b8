namespace App.View.Actor
{
	public static class ActorCommon
	{
		/// <summary>
		/// The actions an actor's avatar plays, by their state names.
		/// </summary>
		public enum ActionType
		{
			Idle,
			EventAppear,
		}
	}
}
