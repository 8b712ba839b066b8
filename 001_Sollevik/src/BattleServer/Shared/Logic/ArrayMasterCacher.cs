/*
 * Loads one master table lazily: the first Instance call reads the JSON file named after the row
 * type, parses it into rows and caches that subclass instance, and subclasses override Parse or
 * Load to reshape or index the rows.
 */
using System.Collections;
using System.Collections.Generic;
using BattleServer.Shared.MasterData;

namespace BattleServer.Shared.Logic
{
	/// <summary>
	/// Rows of one master, read from its JSON array on first use.
	/// </summary>
	public class ArrayMasterCacher<C, T> : IEnumerable<T> where C : ArrayMasterCacher<C, T>, new()
	{
		private static C instance;
		private static readonly object lockObject = new object();

		protected List<T> rows = new List<T>();

		public static C Instance()
		{
			lock (lockObject)
			{
				if (instance == null)
				{
					var cacher = new C();
					string json = MasterFiles.Read(typeof(T).Name);
					if (json != null)
					{
						cacher.Load(json);
					}
					// This instance is cached even when no file exists, so its rows stay empty and
					// are never read again.
					instance = cacher;
				}
				return instance;
			}
		}

		protected virtual void Load(string json)
		{
			rows = new List<T>(Parse(json));
		}

		protected virtual T[] Parse(string json)
		{
			return JsonFx.JsonReader.Deserialize<T[]>(json);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
