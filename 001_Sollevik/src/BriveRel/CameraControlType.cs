namespace BriveRel
{
	public enum CameraControlType
	{
		Initialize,
		Move,
		Roll,
		Zoom,
		Tailing
	}

	public enum CameraControlTypeLite
	{
		None,
		Initialize,
		Move,
		Roll,
		Zoom
	}

	/// <summary>
	/// Bits of the touch action, as MainCameraActionCore.touchCheckNames order them.
	/// </summary>
	public enum CameraControlTouchAction
	{
		Double = 0x04,
		DragRun = 0x08
	}
}
