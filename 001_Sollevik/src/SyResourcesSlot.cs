/*
 * The single SyResourcesSlot holds three Groups; each Group's Request goes through
 * SyResources.LoadRequest and keeps the handle by path once it arrives a frame later.
 */
using System.Collections.Generic;
using Sy.Util;

/// <summary>
/// Resources kept loaded by purpose, each under the path it was requested with.
/// </summary>
public class SyResourcesSlot : SySingleton<SyResourcesSlot>
{
	public class Group
	{
		private readonly Dictionary<string, SyResources.Handle> handles = new Dictionary<string, SyResources.Handle>();

		public IEnumerable<string> GetListName()
		{
			// A copy, so callers can Destroy names while going through it.
			return new List<string>(handles.Keys);
		}

		public void Request(string path, bool flag = false, System.Action<SyResources.Handle> onLoaded = null)
		{
			SyResources.LoadRequest(path, handle =>
			{
				// A repeat request for one path replaces the stored handle.
				handles[path] = handle;
				if (onLoaded != null)
				{
					onLoaded(handle);
				}
			});
		}

		public void Destroy(string name)
		{
			handles.Remove(name);
		}
	}

	public Group ScenarioGraphics = new Group();
	public Group SystemSe = new Group();
	public Group Voice = new Group();
}
