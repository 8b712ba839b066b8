/*
 * Text box states, box types, display modes and window anchors.
 */
namespace BriveRel
{
	public enum TextBoxSatus
	{
		Run,
		End,
		LfWait,
		PfWait,
		SkipBlockEnd,
		WaitCommand,
		/// <summary>
		/// Finish takes LfWait's value, so the two compare equal and one switch cannot list both.
		/// </summary>
		Finish = LfWait
	}

	public enum TextBoxType
	{
		Output,
		Num
	}

	public enum TextDisplayType
	{
		Normal,
		Once
	}

	public enum WindowAnchor
	{
		Left,
		Right
	}

	public enum MessageWindowAnchor
	{
		None,
		Center
	}
}
