using System.Collections.Generic;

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
	}
}
