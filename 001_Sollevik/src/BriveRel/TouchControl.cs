/*
 * Enums for how an object reacts to touch, multi-touch options and icon placement modes.
 */
namespace BriveRel
{
	public enum TouchControl
	{
		InfoOnly,
		ActionStop,
		ActionZoom,
		ActionAnimation,
		ActionAnimator,
		ActionSrideH,
		ActionSrideV,
		ActionSrideHV,
		ActionSrideMoveH,
		ActionSrideMoveV,
		ActionSrideMoveHV,
		ActionMoveH,
		ActionMoveV,
		ActionMoveHV
	}

	public enum TouchControlOption
	{
	}

	public enum MultiTouchControll
	{
		/// <summary>
		/// Bit values, so SCALE | ROT gives 3 and enables both.
		/// </summary>
		SCALE = 0x01,
		ROT = 0x02
	}

	public enum IconMoveAndSetType
	{
		None,
		Move,
		Slot,
		Source
	}
}
