namespace App.Util
{
	public class TutorialManager
	{
		public static TutorialManager Instance { get; } = new TutorialManager();

		public bool IsTutorialRunning { get; private set; }

		/// <summary>
		/// Whether the player may touch the screen while the tutorial runs.
		/// </summary>
		public bool TouchEnabled { get; set; } = true;
	}
}
