/*
 * On Awake, loads an effect prefab by name from the Effect folder and instantiates it as a child
 * when loading finishes. Show and Hide act on it only after that.
 */
namespace App.View
{
	using App.Util;
	using Sy.Util;

	using BattleServer.Shared.Util;

	using UnityEngine;

	public class AutoCreateObject : MonoBehaviour
	{
		public string effectName;

		private GameObject obj;

		void Awake()
		{
			this.Create(Vector3.zero);
		}

		public void Create(Vector3 position)
		{
			if (string.IsNullOrEmpty(this.effectName))
			{
				return;
			}
			// obj is assigned only in the load callback, so this guard covers calls made after
			// loading has finished.
			if (this.obj != null)
			{
				return;
			}

			string path = BattleServer.Shared.Util.Util.PathCombine("Effect", this.effectName);
			CoroutineWrapper.BeginCoroutine(
				SyResources.Load(path, false, (handle) =>
				{
					if (handle == null)
					{
						return;
					}
					GameObject res = handle.GetObject<GameObject>();
					if (res == null)
					{
						return;
					}
					this.obj = GameObject.Instantiate(res) as GameObject;
					this.obj.transform.parent = this.transform;
					this.obj.transform.localPosition = position;
					this.obj.transform.localRotation = Quaternion.identity;
					this.obj.transform.localScale = Vector3.one;
					// The effect starts hidden while a dialog is active.
					this.obj.SetActive(!Global.SceneManager.DialogIsActive());
				}), this);
		}

		public void Show()
		{
			if (this.obj == null)
			{
				return;
			}
			this.obj.SetActive(true);
		}
		public void Hide()
		{
			if (this.obj == null)
			{
				return;
			}
			this.obj.SetActive(false);
		}
	}
	
}
