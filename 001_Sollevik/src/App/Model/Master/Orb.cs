using BattleServer.Shared.Logic;

namespace App.Model.Master
{
	public static class Orb
	{
		/// <summary>
		/// The orbs that buy the AP, apPerOrb AP an orb, rounded up.
		/// </summary>
		public static int GetOrbByAp(int ap)
		{
			int apPerOrb = SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config.apPerOrb;
			return (ap + apPerOrb - 1) / apPerOrb;
		}
	}
}
