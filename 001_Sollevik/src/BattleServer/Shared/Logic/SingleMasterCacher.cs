namespace BattleServer.Shared.Logic
{
	/// <summary>
	/// A master of one row, read from its JSON object on first use.
	/// </summary>
	public class SingleMasterCacher<C, T> : ArrayMasterCacher<C, T> where C : SingleMasterCacher<C, T>, new()
	{
		public T Config
		{
			get { return rows.Count > 0 ? rows[0] : default(T); }
		}

		protected override T[] Parse(string json)
		{
			return new T[] { JsonFx.JsonReader.Deserialize<T>(json) };
		}
	}
}
