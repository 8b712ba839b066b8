using System.Collections;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// A list of rows, one itemPrefab copy a value, stacked down from the top. Each row is sent
	/// UpdateWidget with its value; rows left over are hidden and used again later.
	/// </summary>
	public class ScrollView : MonoBehaviour
	{
		public GameObject itemPrefab;
		public Transform grid;
		public float itemHeight = 100f;

		/// <summary>
		/// Unless keep is set, scrolls so that the row of index is at the top.
		/// </summary>
		public void UpdateView(IList items, bool keep = false, int index = 0)
		{
			for (int i = 0; i < items.Count; i++)
			{
				var row = i < grid.childCount ? grid.GetChild(i).gameObject : Instantiate(itemPrefab, grid);
				row.SetActive(true);
				row.transform.localPosition = new Vector3(0f, -i * itemHeight, 0f);
				row.SendMessage("UpdateWidget", items[i], SendMessageOptions.DontRequireReceiver);
			}
			for (int i = items.Count; i < grid.childCount; i++)
			{
				grid.GetChild(i).gameObject.SetActive(false);
			}
			if (!keep)
			{
				grid.localPosition = new Vector3(grid.localPosition.x, index * itemHeight, grid.localPosition.z);
			}
		}
	}
}
