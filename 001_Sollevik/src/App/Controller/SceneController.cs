using UnityEngine;

namespace App.Controller
{
	/// <summary>
	/// The root of a scene: registers the scene with SceneManager and prepares its panels.
	/// </summary>
	public class SceneController : ControllerBase
	{
		public GameObject[] panelPrefabs;

		private bool initialized;

		void Awake()
		{
			Global.SceneManager.RegistScene(this);
		}

		void Start()
		{
			foreach (var prefab in panelPrefabs)
			{
				Global.SceneManager.PreparePanel(this, prefab, transform);
			}
			initialized = true;
		}

		public bool IsInitialize()
		{
			return initialized;
		}
	}
}
