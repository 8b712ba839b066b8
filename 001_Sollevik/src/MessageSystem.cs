using BriveRel;

/// <summary>
/// The message system of this game: an NGUI one when the main system runs on NGUI.
/// </summary>
public class MessageSystem : MessageSystemCore
{
	public override bool isNGUI {
		get { return MainSystemCore.Instance != null && MainSystemCore.Instance.isNGUI; }
	}
}
