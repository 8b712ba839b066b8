using System.Collections.Generic;
using UnityEngine;

namespace App.View.Quest
{
	/// <summary>
	/// The party's standing positions by name: each is an object whose children, in order, are the
	/// slots the avatars stand on.
	/// </summary>
	public class PlayerPositionController : MonoBehaviour
	{
		private readonly Dictionary<string, GameObject> positions = new Dictionary<string, GameObject>();

		public void Add(string name, GameObject prefab)
		{
			var position = Instantiate(prefab, transform);
			position.name = name;
			positions[name] = position;
		}

		/// <summary>
		/// Stands the first max avatars on the slots of the named position.
		/// </summary>
		public void ChangePosition(string name, GameObject[] avatars, int max)
		{
			GameObject position;
			if (!positions.TryGetValue(name, out position))
			{
				Debug.LogError("player position not found: " + name);
				return;
			}
			var slots = position.transform;
			for (int i = 0; i < avatars.Length && i < max && i < slots.childCount; i++)
			{
				avatars[i].transform.position = slots.GetChild(i).position;
				avatars[i].transform.rotation = slots.GetChild(i).rotation;
			}
		}
	}
}
