using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// Instances of prefabs kept for reuse: a disabled instance is handed out again before a new one is made.
	/// </summary>
	public class GameObjectCacher : SySingleton<GameObjectCacher>
	{
		private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

		/// <summary>
		/// An instance of the prefab under the parent, from the pool when useCache; on the parent's layer when changeLayer.
		/// </summary>
		public GameObject GetObject(GameObject parent, GameObject prefab, bool changeLayer, bool useCache, bool active)
		{
			prefabs[prefab.name] = prefab;
			GameObject instance = null;
			List<GameObject> pool;
			if (useCache && pools.TryGetValue(prefab, out pool))
			{
				pool.RemoveAll(a => a == null);
				if (pool.Count > 0)
				{
					instance = pool[pool.Count - 1];
					pool.RemoveAt(pool.Count - 1);
				}
			}
			if (instance == null)
			{
				instance = Object.Instantiate(prefab) as GameObject;
			}
			instance.transform.SetParent(parent.transform, false);
			if (changeLayer)
			{
				foreach (var t in instance.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.layer = parent.layer;
				}
			}
			instance.SetActive(active);
			return instance;
		}

		public GameObject FindPrefab(string name)
		{
			GameObject prefab;
			prefabs.TryGetValue(name, out prefab);
			return prefab;
		}

		/// <summary>
		/// Disables the instance and keeps it for the next GetObject of its prefab; one made from no
		/// prefab (a dialog inside a screen) is only disabled.
		/// </summary>
		public void DisableObject(GameObject instance, GameObject prefab)
		{
			instance.SetActive(false);
			if (prefab == null)
			{
				return;
			}
			List<GameObject> pool;
			if (!pools.TryGetValue(prefab, out pool))
			{
				pool = new List<GameObject>();
				pools.Add(prefab, pool);
			}
			if (!pool.Contains(instance))
			{
				pool.Add(instance);
			}
		}

		/// <summary>
		/// Destroys the kept instances and forgets the prefabs.
		/// </summary>
		public void Clear()
		{
			foreach (var pool in pools.Values)
			{
				foreach (var instance in pool)
				{
					if (instance != null)
					{
						Object.Destroy(instance);
					}
				}
			}
			pools.Clear();
			prefabs.Clear();
		}
	}
}
