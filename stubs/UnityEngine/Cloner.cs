// Stand-in for Unity (UnityEngine): Object.Instantiate — copies the hierarchy and each component's fields,
// pointing references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Action<Transform> place)
		{
			var sourceGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(sourceGo, map);
			foreach (var pair in map)
			{
				var t = pair.Key as Transform;
				if (t != null)
				{
					var nt = (Transform)pair.Value;
					nt.localPosition = t.localPosition;
					nt.localRotation = t.localRotation;
					nt.localScale = t.localScale;
				}
				else if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			copy.name = sourceGo.name + "(Clone)";
			copy.transform.SetParent(parent, false);
			if (place != null)
				place(copy.transform);
			if (copy.activeInHierarchy)
				Awaken(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.SetActiveSilently(source.activeSelf);
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.owner = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in source.transform.children)
			{
				var cc = CopyTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static void Awaken(GameObject go)
		{
			if (!go.activeSelf)
				return;
			foreach (var c in go.components.ToArray())
				PlayerLoop.Awaken(c);
			foreach (var child in go.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(MonoBehaviour))
						continue;
					// Every instance field is copied, including private ones without
					// SerializeField, whereas Unity's Instantiate copies only serialized fields
					// and leaves the others at their defaults.
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			var array = value as Array;
			if (array != null && array.Rank == 1)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// A serializable struct is copied with its references pointed at the copy too.
			if (value != null && value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !value.GetType().IsPrimitive && !value.GetType().IsEnum)
			{
				foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(value, Remap(f.GetValue(value), map));
				return value;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
