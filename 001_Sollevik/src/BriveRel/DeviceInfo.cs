/*
 * Tracks screen facts in one shared instance. updateChangeScreen compares the size it last saw
 * with SafeScreen's and bumps a counter only when the size differs, so callers can compare
 * counters to notice a resize. The current aspect is cached and changes only when
 * updateScreenAspect copies it.
 */
using UnityEngine;

namespace BriveRel
{
	/// <summary>
	/// Screen facts: the aspect (width over height) now and the one the layout was made for, and a
	/// counter that rises on each change of resolution.
	/// </summary>
	public class DeviceInfo
	{
		public static DeviceInfo Instance
		{
			get
			{
				return instance;
			}
		}
		static DeviceInfo instance = new DeviceInfo();

		string deviceName = null;
		int changeScreen = 0;
		int screenWidth = 0;
		int screenHeight = 0;
		/// <summary>
		/// Both aspects start at 0.75 and keep that value until setStandardScreenAspect or
		/// updateScreenAspect is called.
		/// </summary>
		float standardScreenAspect = 0.75f;
		float screenAspect = 0.75f;

		public OSType getOSType
		{
			get
			{
				switch (Application.platform) {
				case RuntimePlatform.Android:
					return OSType.ANDROID;
				case RuntimePlatform.IPhonePlayer:
					return OSType.IOS;
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
					// Windows player and editor give WIN64 only when the process itself is 64-bit.
					return System.Environment.Is64BitProcess ? OSType.WIN64 : OSType.WINDOWS;
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXEditor:
					return OSType.MAC;
				// Every platform not listed above, not only Linux, reports LINUX.
				default:
					return OSType.LINUX;
				}
			}
		}

		public bool isTouchDevice
		{
			get { return Application.isMobilePlatform; }
		}

		public string getDeviceName
		{
			get { return deviceName; }
		}

		public void setDeviceName(string name)
		{
			deviceName = name;
		}

		public void updateChangeScreen()
		{
			// The stored size starts at 0 by 0, so the first call bumps the counter unless
			// SafeScreen reports zero.
			if (screenWidth != SafeScreen.width || screenHeight != SafeScreen.height) {
				screenWidth = SafeScreen.width;
				screenHeight = SafeScreen.height;
				changeScreen++;
			}
		}

		public int getChangeScreen
		{
			get { return changeScreen; }
		}

		public void setStandardScreenAspect(float aspect)
		{
			standardScreenAspect = aspect;
		}

		public float getStandardScreenAspect
		{
			get { return standardScreenAspect; }
		}

		public void updateScreenAspect()
		{
			screenAspect = SafeScreen.aspect;
		}

		public float getScreenAspect
		{
			get { return screenAspect; }
		}
	}
}
