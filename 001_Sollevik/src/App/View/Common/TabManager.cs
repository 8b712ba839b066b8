using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// The tab buttons of a screen, in order. The selected tab stands raised by selectedOffset.
	/// </summary>
	public class TabManager : MonoBehaviour
	{
		public List<GameObject> tabs = new List<GameObject>();
		public float selectedOffset = 10f;

		/// <summary>
		/// The tabs but filter, the hidden ones only with includeInactive.
		/// </summary>
		public List<GameObject> GetTabs(object filter, bool includeInactive)
		{
			return tabs.FindAll(tab => !ReferenceEquals(tab, filter) && (includeInactive || tab.activeSelf));
		}

		/// <summary>
		/// Raises the tab at index and lowers the others, at once or over a few frames.
		/// </summary>
		public void ResetTabsPosition(int index, bool immediate)
		{
			StopAllCoroutines();
			for (int i = 0; i < tabs.Count; i++)
			{
				var position = tabs[i].transform.localPosition;
				var target = new Vector3(position.x, i == index ? selectedOffset : 0f, position.z);
				if (immediate || !gameObject.activeInHierarchy)
				{
					tabs[i].transform.localPosition = target;
				}
				else
				{
					StartCoroutine(Move(tabs[i].transform, target));
				}
			}
		}

		private IEnumerator Move(Transform tab, Vector3 target)
		{
			for (float t = 0f; t < 1f; t += 0.25f)
			{
				tab.localPosition = Vector3.Lerp(tab.localPosition, target, t);
				yield return null;
			}
			tab.localPosition = target;
		}
	}
}
