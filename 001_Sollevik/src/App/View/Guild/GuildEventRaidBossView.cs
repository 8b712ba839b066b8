using UnityEngine;

namespace App.View.Guild
{
	/// <summary>
	/// Renders a raid boss, the model of Monster/Prefab/&lt;bossId&gt;, through its camera into a texture.
	/// </summary>
	public class GuildEventRaidBossView : MonoBehaviour
	{
		public const string MonsterPrefabRootPath = "Monster/Prefab/";

		[SerializeField]
		private Camera renderCamera;

		[SerializeField]
		private Transform modelRoot;

		private GameObject model;

		private int modelBossId;

		/// <summary>
		/// Puts the boss in front of the camera, unless it is there already, and gives the texture the
		/// camera renders into, made anew when the size changes.
		/// </summary>
		public RenderTexture Initialize(int bossId, int width, int height)
		{
			var texture = renderCamera.targetTexture;
			if (texture == null || texture.width != width || texture.height != height)
			{
				texture = new RenderTexture(width, height, 16);
				renderCamera.targetTexture = texture;
			}
			if (model == null || modelBossId != bossId)
			{
				if (model != null)
				{
					Destroy(model);
				}
				var prefab = Resources.Load<GameObject>(MonsterPrefabRootPath + bossId);
				model = prefab != null ? Instantiate(prefab, modelRoot) : null;
				modelBossId = bossId;
			}
			return texture;
		}
	}
}
