/*
 * Adds an id index to the array cacher: once the rows load, each row's public id field is read by
 * reflection into a dictionary, so FindFromID is a hash lookup, and FindMasterFromID also logs any
 * id it misses.
 */
using System.Collections.Generic;
using System.Reflection;
using BattleServer.Shared.UnityWrap;

namespace BattleServer.Shared.Logic
{
	/// <summary>
	/// Rows of one master keyed by their id field.
	/// </summary>
	public class MasterCacher<C, T> : ArrayMasterCacher<C, T> where C : MasterCacher<C, T>, new()
	{
		private static readonly FieldInfo idField = typeof(T).GetField("id");

		private Dictionary<int, T> byId = new Dictionary<int, T>();

		protected override void Load(string json)
		{
			base.Load(json);
			foreach (T row in rows)
			{
				// A later row with the same id replaces the earlier one in the index.
				byId[(int)idField.GetValue(row)] = row;
			}
		}

		public T FindFromID(int id)
		{
			T row;
			byId.TryGetValue(id, out row);
			return row;
		}

		public T FindMasterFromID(int id)
		{
			T row = FindFromID(id);
			if (row == null)
			{
				DebugWrap.LogError(typeof(T).Name + " master not found. id = " + id);
			}
			return row;
		}
	}
}
