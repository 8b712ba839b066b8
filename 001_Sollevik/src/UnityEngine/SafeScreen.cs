namespace UnityEngine
{
	/// <summary>
	/// The part of the screen safe to draw on, in pixels.
	/// </summary>
	public static class SafeScreen
	{
		public static int width
		{
			get { return (int)Screen.safeArea.width; }
		}

		public static int height
		{
			get { return (int)Screen.safeArea.height; }
		}

		public static float aspect
		{
			get { return (float)width / height; }
		}
	}
}
