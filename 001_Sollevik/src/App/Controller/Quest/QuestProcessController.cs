namespace App.Controller.Quest
{
	/// <summary>
	/// The running quest's screen.
	/// </summary>
	public class QuestProcessController : ControllerBase
	{
		/// <summary>
		/// While a gimmick has the battle UI switched off, the gauges and numbers ignore every change.
		/// </summary>
		public static bool IsUiDisabled { get; set; }
	}
}
