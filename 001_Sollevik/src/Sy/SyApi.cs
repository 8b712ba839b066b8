using BriveRel;

namespace Sy
{
	public static class SyApi
	{
		/// <summary>
		/// The address of an image the game server holds: "gacha/pickup/1.jpg" under the URL table's
		/// entry in use.
		/// </summary>
		public static string GenerateImageUrl(string path)
		{
			var core = MainSystemCore.Instance;
			return core.httpURL[core.usedNumber] + "/" + path;
		}
	}
}
