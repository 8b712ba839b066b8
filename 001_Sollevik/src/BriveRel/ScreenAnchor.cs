/*
 * Where a TextBox anchors its text on screen: center, left, right or wide.
 */
namespace BriveRel
{
	public enum ScreenAnchor
	{
		Center,
		Left,
		Right,
		Wide
	}
}
