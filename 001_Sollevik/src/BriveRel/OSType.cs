/*
 * Platforms that DeviceInfo.getOSType reports; WIN64 means Windows in a 64-bit process.
 */
namespace BriveRel
{
	public enum OSType
	{
		WINDOWS,
		WIN64,
		MAC,
		IOS,
		ANDROID,
		LINUX
	}
}
