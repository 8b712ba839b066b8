namespace Sy
{
	public static class SyConfig
	{
		/// <summary>
		/// Host of the "jp" region's API bridge.
		/// </summary>
		public static string DomainBridge = "api-bridge.game-bridge.example";
	}
}
