/*
 * Speed button whose IsEnable either starts its arrows blinking one after another or stops them
 * all. The staggered start runs as one tracked coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.View.Common.Button;

namespace App.View.Battle
{
	public class BattleSpeedButtonView : ButtonBase
	{
		[SerializeField]
		private BattleSpeedArrowView[] views;

		private bool isEnable = false;

		private Coroutine animationCoroutine;

		[SerializeField]
		private float delay = 0.1f;

		[SerializeField]
		private float durationEnable = 0.3f;

		[SerializeField]
		private float durationDisable = 0.2f;

		/// <summary>
		/// 有効かどうかのプロパティ
		/// </summary>
		/// <value><c>true</c> if this instance is enable; otherwise, <c>false</c>.</value>
		public bool IsEnable {
			get { return isEnable; }
			set {
				if (value)
				{
					// Only a real change of state does anything, so setting the same value twice
					// has no effect.
					if (!isEnable)
					{
						SetEnable();
					}
				}
				else
				{
					if (isEnable)
					{
						SetDisable();
					}
				}
				isEnable = value;
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public override void Awake()
		{
			base.Awake ();
			// isEnable is already false here, so this assignment does nothing; the loop below is
			// what stops the arrows.
			this.IsEnable = false;
			foreach (var item in views) {
				item.StopBlink();
			}
		}

		/// <summary>
		/// バトルスピード矢印を遅延を加えながら順番にアニメーションさせる
		/// </summary>
		/// <returns>The battle speed views.</returns>
		/// <param name="delay">Delay.</param>
		private IEnumerator CoroutineBattleSpeedViews(float delay)
		{
			foreach (var view in views)
			{
				// The wait comes before each start: with delay 0.1 and three arrows they start at
				// 0.1, 0.2 and 0.3 seconds, giving offset blink phases.
				yield return new WaitForSeconds(delay);
				view.StartBlink(durationEnable, durationDisable);
			}
		}

		/// <summary>
		/// バトルスピードViewをEnable状態にするときの処理
		/// </summary>
		private void SetEnable()
		{
			if (animationCoroutine != null)
			{
				// Stops a staggered start still in progress so that no arrow is started twice.
				StopCoroutine(animationCoroutine);
			}

			animationCoroutine = StartCoroutine (CoroutineBattleSpeedViews (delay));
		}

		/// <summary>
		/// バトルスピードViewをDisable状態にするときの処理
		/// </summary>
		private void SetDisable()
		{
			if (animationCoroutine != null)
			{
				StopCoroutine (animationCoroutine);
				animationCoroutine = null;
			}

			foreach (var item in views) {
				item.StopBlink();
			}
		}
	}
}
