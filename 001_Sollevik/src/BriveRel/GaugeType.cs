/*
 * A gauge's orientation and the edge it anchors to in each orientation.
 */
namespace BriveRel
{
	public enum GaugeType
	{
		None,
		Horizontal,
		Vertical
	}

	public enum GaugeHolizontalAnchor
	{
		Left,
		Right
	}

	public enum GaugeVertivcalAnchor
	{
		Bottom,
		Top
	}
}
