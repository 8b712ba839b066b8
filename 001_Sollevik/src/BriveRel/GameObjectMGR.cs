/*
 * Keeps a list of OtherObjectActionCore entries tagged with a kind and a recorded name. Removal
 * nulls a slot instead of shrinking the list, and setGameObject refills the first empty slot, so
 * the indexes of the other entries never shift. createGameObject remembers the first object seen
 * under each base name, with "(Clone)" stripped, so that copies can later be made by name.
 * disposeGameObject unregisters a hierarchy before destroying it, which keeps lookups from
 * returning objects that are being torn down.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRel
{
	/// <summary>
	/// Registry of the live OtherObjectActionCore objects, by kind and name, and of the objects it
	/// created from their originals. An index stays valid until its object is removed.
	/// </summary>
	public class GameObjectMGR
	{
		/// <summary>
		/// Unity appends this suffix to the name of each instantiated copy.
		/// </summary>
		const string CLONE = "(Clone)";

		class Entry
		{
			public OtherObjectActionCore core;
			public GameObjectKind kind;
			public string sceneName;
		}

		/// <summary>
		/// Null slots are holes left by removal; every loop skips them through isKind.
		/// </summary>
		List<Entry> entry = new List<Entry>();
		/// <summary>
		/// Keyed by base name; holds the object that was first passed to createGameObject under
		/// that name.
		/// </summary>
		Dictionary<string, GameObject> original = new Dictionary<string, GameObject>();
		bool fTouchObject = false;

		public static GameObjectMGR Instance
		{
			get
			{
				return instance;
			}
		}
		static GameObjectMGR instance = new GameObjectMGR();

		/// <summary>
		/// Strips every trailing suffix, so "Enemy(Clone)(Clone)" becomes "Enemy"; null stays null.
		/// </summary>
		static string baseName(string name)
		{
			while (name != null && name.EndsWith(CLONE)) {
				name = name.Substring(0, name.Length - CLONE.Length);
			}
			return name;
		}

		bool isKind(int index, GameObjectKind kind)
		{
			Entry e = entry[index];
			// A destroyed component compares equal to null in Unity, so its slot counts as empty
			// even before clear runs.
			return e != null && e.core != null && (kind == GameObjectKind.None || e.kind == kind);
		}

		public void setGameObject(OtherObjectActionCore obj, GameObjectKind kind)
		{
			if (obj == null) return;
			Entry e = new Entry();
			e.core = obj;
			e.kind = kind;
			// The entry records DeviceInfo's device name, and clear drops entries whose recorded
			// name matches the one it is given.
			e.sceneName = DeviceInfo.Instance.getDeviceName;
			// Re-registering the same GameObject overwrites its old slot instead of adding a
			// duplicate.
			int index = hasGameObject(obj.gameObject, GameObjectKind.None);
			if (index == -1) index = entry.IndexOf(null);
			if (index == -1) {
				entry.Add(e);
			} else {
				entry[index] = e;
			}
		}

		public void removeGameObject(OtherObjectActionCore obj)
		{
			for (int i = 0; i < entry.Count; i++) {
				// Every slot holding this component is nulled, in case it appears more than once.
				if (entry[i] != null && entry[i].core == obj) entry[i] = null;
			}
		}

		public void removeGameObject(int index)
		{
			if (index >= 0 && index < entry.Count) entry[index] = null;
		}

		public int hasGameObject(GameObject obj, GameObjectKind kind = GameObjectKind.None)
		{
			if (obj == null) return -1;
			for (int i = 0; i < entry.Count; i++) {
				if (isKind(i, kind) && entry[i].core.gameObject == obj) return i;
			}
			return -1;
		}

		/// <summary>
		/// Matches the object's name, or the name of the original it was created from.
		/// </summary>
		public int hasGameObject(string name, GameObjectKind kind = GameObjectKind.None)
		{
			// An exact name wins; only when none is found are base names compared, so "Enemy"
			// finds "Enemy(Clone)" and the reverse.
			int index = hasGameObjectAbsolute(name, kind);
			if (index != -1 || name == null) return index;
			for (int i = 0; i < entry.Count; i++) {
				if (isKind(i, kind) && baseName(entry[i].core.name) == baseName(name)) return i;
			}
			return -1;
		}

		public int hasGameObjectAbsolute(string name, GameObjectKind kind)
		{
			for (int i = 0; i < entry.Count; i++) {
				if (isKind(i, kind) && entry[i].core.name == name) return i;
			}
			return -1;
		}

		public GameObject getGameObject(int index, bool activeOnly = false)
		{
			OtherObjectActionCore core = getObjectHandle(index, activeOnly);
			return core != null ? core.gameObject : null;
		}

		public GameObject getGameObject(GameObjectKind kind, int no, bool activeOnly = false)
		{
			OtherObjectActionCore core = getGameObjectParent(kind, no, activeOnly);
			return core != null ? core.gameObject : null;
		}

		public int getGameObjectCount(GameObjectKind kind)
		{
			int count = 0;
			for (int i = 0; i < entry.Count; i++) {
				if (isKind(i, kind)) count++;
			}
			return count;
		}

		/// <summary>
		/// The no-th registered object of the kind.
		/// </summary>
		public OtherObjectActionCore getGameObjectParent(GameObjectKind kind, int no, bool activeOnly)
		{
			// Counts matches in list order, skipping holes. With UI entries at slots 0 and 2 and a
			// hole at 1, no = 1 returns slot 2.
			for (int i = 0; i < entry.Count; i++) {
				if (!isKind(i, kind)) continue;
				// With activeOnly set, an inactive match returns null rather than moving on to the
				// next one.
				if (no-- == 0) return getObjectHandle(i, activeOnly);
			}
			return null;
		}

		public OtherObjectActionCore getObjectHandle(int index, bool activeOnly = false)
		{
			// Out-of-range indexes, holes and destroyed objects all give null.
			if (index < 0 || index >= entry.Count || !isKind(index, GameObjectKind.None)) return null;
			OtherObjectActionCore core = entry[index].core;
			if (activeOnly && !core.gameObject.activeInHierarchy) return null;
			return core;
		}

		/// <summary>
		/// The name of the original an object was created from, or null when there is none.
		/// </summary>
		public string getGameObjectName(string objName)
		{
			// Only base names that createGameObject(GameObject) has stored give a result.
			string name = baseName(objName);
			return (name != null && original.ContainsKey(name)) ? name : null;
		}

		public GameObject findGameObject(string name)
		{
			return GameObject.Find(name);
		}

		public GameObject createGameObject(GameObject obj)
		{
			if (obj == null) return null;
			string name = baseName(obj.name);
			// A later object with the same base name does not replace the stored original.
			if (!original.ContainsKey(name)) original[name] = obj;
			return (GameObject)Object.Instantiate(obj);
		}

		public GameObject createGameObject(string name)
		{
			GameObject obj;
			// Needs the exact base name key; a stored original that has since been destroyed gives
			// null.
			if (name == null || !original.TryGetValue(name, out obj) || obj == null) return null;
			return (GameObject)Object.Instantiate(obj);
		}

		public void disposeGameObject(GameObject obj)
		{
			if (obj == null) return;
			// The true argument includes inactive children, and unregistering first keeps lookups
			// from returning objects during the frame before Destroy takes effect.
			foreach (OtherObjectActionCore core in obj.GetComponentsInChildren<OtherObjectActionCore>(true)) {
				removeGameObject(core);
			}
			Object.Destroy(obj);
		}

		public void setParentObject(GameObject child, GameObject parent)
		{
			if (child == null) return;
			// False keeps the child's local position, rotation and scale, so it moves relative to
			// its new parent.
			child.transform.SetParent(parent != null ? parent.transform : null, false);
		}

		public void setRenderLayer(GameObject obj, int layer)
		{
			if (obj == null) return;
			obj.layer = layer;
			// Recurses depth-first, so every descendant gets the layer too.
			for (int i = 0; i < obj.transform.childCount; i++) {
				setRenderLayer(obj.transform.GetChild(i).gameObject, layer);
			}
		}

		public Renderer getRenderer(GameObject obj)
		{
			return obj != null ? obj.GetComponentInChildren<Renderer>(true) : null;
		}

		/// <summary>
		/// True for a skinned 3D model.
		/// </summary>
		public bool hasSolidModelObject(GameObject obj)
		{
			return obj != null && obj.GetComponentsInChildren<SkinnedMeshRenderer>(true).Length > 0;
		}

		public void setTouchObject(bool flag)
		{
			fTouchObject = flag;
		}

		public bool isTouchObject()
		{
			return fTouchObject;
		}

		/// <summary>
		/// Forgets the objects registered while the scene was current.
		/// </summary>
		public void clear(string sceneName)
		{
			for (int i = 0; i < entry.Count; i++) {
				// Also drops entries whose object has been destroyed, whatever name they recorded.
				if (entry[i] != null && (entry[i].sceneName == sceneName || entry[i].core == null)) entry[i] = null;
			}
		}
	}
}
