/*
 * Enums for what starts an execution, the command it runs, how a pop-up animates, and its mode.
 */
namespace BriveRel
{
	public enum ExecuteCauseAction
	{
		None,
		Touch,
		ObjectDispose
	}

	public enum ExecuteCommand
	{
		None,
		ObjectCall,
		ObjectChanges,
		ObjectChangesWithParents,
		SceneChange,
		SceneChangeWithFade,
		ObjectDispose,
		AppQuit,
		SignIn,
		SignOut
	}

	public enum ExecutePopUpAction
	{
		None,
		Fade,
		Alpha,
		Zoom,
		MoveUp,
		MoveDown,
		MoveLeft,
		MoveRight,
		Animation,
		Animator
	}

	public enum PopUpMode
	{
		/// <summary>
		/// PopUpMode values are fixed, so a mode can be stored or compared as 0 to 3.
		/// </summary>
		Appear = 0,
		Normal = 1,
		Vanish = 2,
		Closing = 3
	}
}
