using System.Collections;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// A dialog's panel fades in with the shared background behind it, and fades out.
	/// </summary>
	public class DialogAnimation : ControllerAnimation
	{
		public Transform animationTransform;
		public UIPanel backgroundTarget;

		public bool startAnimationing { get; private set; }

		public bool hasBackground()
		{
			return backgroundTarget != null;
		}

		public void InitBackgroundAlpha()
		{
			backgroundTarget.alpha = 0f;
		}

		public override IEnumerator LoadAnimation()
		{
			startAnimationing = true;
			if (hasBackground() && backgroundTarget.alpha < 1f)
			{
				StartCoroutine(Fade(backgroundTarget, backgroundTarget.alpha, 1f));
			}
			yield return Fade(animationTarget, 0f, 1f);
			startAnimationing = false;
		}
	}
}
