using System.Collections;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// How a controller comes in and goes out: its panel fades in and out over duration seconds.
	/// </summary>
	public class ControllerAnimation : MonoBehaviour
	{
		public UIPanel animationTarget;
		public float duration = 0.2f;

		public virtual IEnumerator LoadAnimation()
		{
			yield return Fade(animationTarget, 0f, 1f);
		}

		public virtual IEnumerator UnloadAnimation()
		{
			yield return Fade(animationTarget, 1f, 0f);
		}

		protected IEnumerator Fade(UIPanel target, float from, float to)
		{
			for (float t = 0f; t < duration; t += Time.deltaTime)
			{
				target.alpha = Mathf.Lerp(from, to, t / duration);
				yield return null;
			}
			target.alpha = to;
		}
	}
}
