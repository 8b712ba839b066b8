// Stand-in for Unity (UnityEngine): Resources reads TextAssets (and images) from any Resources folder under
// Application.dataPath; the GameObjects (prefabs) it returns are those the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The host's side: makes an object (a prefab, engine scenes not being written) loadable under a path.</summary>
		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset) && type.IsInstanceOfType(asset))
				return asset;
			var file = FindFile(path, type);
			if (file == null)
				return null;
			var bytes = File.ReadAllBytes(file);
			Object loaded;
			if (type == typeof(Texture2D) || type == typeof(Texture) || (type == typeof(Object) && IsImage(file)))
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				loaded = tex;
			}
			else
				loaded = new TextAsset(bytes);
			loaded.name = Path.GetFileNameWithoutExtension(file);
			return type.IsInstanceOfType(loaded) ? loaded : null;
		}

		/// <summary>
		/// Reads no files. Only registered objects come back, matched by a plain string prefix of
		/// their path. Unity instead loads the assets at that path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var list = new List<T>();
			foreach (var pair in registered)
				if (pair.Key.StartsWith(path) && pair.Value is T t)
					list.Add(t);
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// The load finishes inside this call, unlike Unity, which loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Nothing is unloaded here, unlike Unity.
		/// </summary>
		public static void UnloadAsset(Object asset) { }

		static bool IsImage(string file)
		{
			var ext = Path.GetExtension(file).ToLowerInvariant();
			return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
		}

		static string FindFile(string path, Type type)
		{
			if (!Directory.Exists(Application.dataPath))
				return null;
			foreach (var dir in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
			{
				var full = Path.Combine(dir, path);
				var folder = Path.GetDirectoryName(full);
				if (!Directory.Exists(folder))
					continue;
				foreach (var file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) && !file.EndsWith(".meta"))
						return file;
			}
			return null;
		}
	}
}
