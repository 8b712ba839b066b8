/*
 * Row of asset bundle metadata: bundle name, platform, hash, CRC and capacity.
 */
using BattleServer.Shared.Model;

namespace App.Model.Master
{
	/// <summary>
	/// assets_info テーブルに対応
	/// </summary>
	public class AssetInfo : ModelBase
	{
		public string bundle_name;

		public string platform;

		public string hash;

		public uint crc;

		public int capacity;
	}
}
