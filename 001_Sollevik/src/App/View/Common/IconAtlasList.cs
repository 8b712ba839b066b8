using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// Icon atlases by name.
	/// </summary>
	public class IconAtlasList
	{
		private readonly Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();

		public UIAtlas GetAtlas(string name)
		{
			UIAtlas atlas;
			atlases.TryGetValue(name, out atlas);
			return atlas;
		}

		/// <summary>
		/// Gathers the atlases under the resource path and hands the list on.
		/// </summary>
		public static IEnumerator LoadAtlasList(string path, Action<IconAtlasList> onLoaded)
		{
			var list = new IconAtlasList();
			foreach (var atlas in Resources.LoadAll<UIAtlas>(path))
			{
				list.atlases[atlas.name] = atlas;
			}
			onLoaded(list);
			yield break;
		}
	}
}
