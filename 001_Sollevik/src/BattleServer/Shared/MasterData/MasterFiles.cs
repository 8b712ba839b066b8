using System.IO;
using UnityEngine;

namespace BattleServer.Shared.MasterData
{
	/// <summary>
	/// Master data files: one JSON file per row type, named after it (Job.json, ClientConfig.json, ...),
	/// in Folder, else in Master under the data folder.
	/// </summary>
	public static class MasterFiles
	{
		public static string Folder;

		public static string Read(string name)
		{
			string path = Path.Combine(Folder ?? Path.Combine(Application.dataPath, "Master"), name + ".json");
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}
	}
}
