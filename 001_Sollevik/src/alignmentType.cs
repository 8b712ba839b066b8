/// <summary>
/// Bits of the side a related object is kept on.
/// </summary>
public enum alignmentType
{
	left = 0x01,
	right = 0x02,
	up = 0x10,
	down = 0x20
}
