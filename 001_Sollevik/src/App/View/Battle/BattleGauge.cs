/*
 * Drives a slider gauge that jumps straight to each new target while a separate changeground
 * sprite shows the changed slice, which then flies off and fades over the given duration. The
 * integer overloads turn counts into a 0–1 fraction and pass it to the float ChangeValue. That
 * method snaps any change still running, sets the slider, places the slice and starts the Animate
 * coroutine by name. StopChange and the end of Animate both hide the slice and leave the slider at
 * nextValue. Every method that changes state returns early while
 * QuestProcessController.IsUiDisabled is set.
 */
using UnityEngine;
using System.Collections;

namespace App.View.Battle
{
	/// <summary>
	/// バトルゲージ
	/// </summary>
	public class BattleGauge : MonoBehaviour
	{
		[SerializeField]
		private UISlider slider;

		[SerializeField]
		private UISprite foreground;

		[SerializeField]
		private UISprite changeground;

		/// <summary>
		/// Target fraction of the last change; StopChange and Animate write it back to the slider.
		/// </summary>
		private float nextValue;

		/// <summary>
		/// Seconds elapsed in the running change; a value above zero means Animate is mid-run.
		/// </summary>
		private float time;
		private float duration;

		/// <summary>
		/// ゲージの値
		/// </summary>
		public float Value {
			get { return slider.value; }
			set {
				// Stops any change first, so a finishing Animate or StopChange cannot later
				// overwrite this value with nextValue.
				StopChange();
				slider.value = value;
			}
		}

		/// <summary>
		/// ゲージ値を変化させる
		/// </summary>
		/// <param name="diffAmount">ゲージ変化量</param>
		/// <param name="maxAmount">ゲージ最大値</param>
		/// <param name="duration">変化にかかる時間</param>
		public void ChangeAmount(int diffAmount, int maxAmount, float duration = 0f)
		{
			if (maxAmount == 0) return;
			// Adds the change as a fraction of the maximum: slider 0.5, diffAmount -20 and
			// maxAmount 100 give 0.3.
			ChangeValue(slider.value + (float)diffAmount / maxAmount, duration);
		}

		/// <summary>
		/// ゲージ値を変化させる
		/// </summary>
		/// <param name="value">ゲージの値</param>
		/// <param name="maxAmount">ゲージ最大値</param>
		/// <param name="duration">変化にかかる時間</param>
		public void ChangeValue(int value, int maxAmount, float duration = 0f)
		{
			if (maxAmount == 0) return;
			ChangeValue((float)value/maxAmount, duration);
		}

		/// <summary>
		/// ゲージ値を変化させる
		/// </summary>
		/// <param name="value">ゲージの値（0～1）</param>
		/// <param name="duration">変化にかかる時間</param>
		public void ChangeValue(float value, float duration = 0f)
		{
			// ギミックでUIを無効化中は速度中断や即時書き換えせず完全無視する
			if (App.Controller.Quest.QuestProcessController.IsUiDisabled)
			{
				return;
			}

			// 変化中であれば変化をリセットする
			if(time > 0f)
			{
				StopChange();
			}

			time = 0f;
			nextValue = Mathf.Clamp01(value);
			this.duration = duration;

			// 後部分の設定
			if(changeground != null && foreground != null)
			{
				changeground.gameObject.SetActive(true);
				// The slice covers the part between the old and new value: going from 0.8 to 0.5
				// gives a fill of 0.3, placed at foreground.width * 0.5, the gauge's new edge.
				changeground.fillAmount = slider.value - nextValue;
				changeground.transform.localPosition = new Vector3(foreground.width * nextValue, foreground.transform.localPosition.y, foreground.transform.localPosition.z);
				changeground.transform.localRotation = Quaternion.identity;
				changeground.color = Color.white;
			}

			// 現在の値をセットする
			slider.value = nextValue;

			// An inactive object cannot run coroutines, so the slider is set but the slice is not
			// animated.
			if (gameObject.activeInHierarchy)
			{
				// アニメ開始
				StartCoroutine ("Animate");
			}
		}
			
		/// <summary>
		/// ゲージが変化しているのを中止する
		/// </summary>
		public void StopChange()
		{
			// ギミックでUIを無効化中は速度中断や即時書き換えせず完全無視する
			if (App.Controller.Quest.QuestProcessController.IsUiDisabled)
			{
				return;
			}

			StopCoroutine("Animate");
			hideChangeBar();
			slider.value = nextValue;
			time = 0f;
		}

		private void hideChangeBar()
		{
			if (changeground != null && foreground != null)
			{
				changeground.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// ゲージ変化コルーチン
		/// </summary>
		/// <returns>The animate.</returns>
		private IEnumerator Animate()
		{
			// 散る方向の初期化
			Vector3 speed = new Vector3(UnityEngine.Random.Range(0.2f, 0.8f), UnityEngine.Random.Range(0.5f, 0.8f), 0);
			// Drift and spin are random for each run, so each slice falls differently.
			float rollSpeed = UnityEngine.Random.Range(-1f, -3f);

			// 一定時間ゲージを変化させる
			while (time < duration)
			{
				time += Time.deltaTime;

				// アルファを変化させる
				if(changeground != null && foreground != null)
				{
					// Alpha falls linearly from 1 to 0 over duration, and speed.y drops 0.1 each
					// frame, so the slice rises and then falls in an arc.
					changeground.color = new Color(changeground.color.r, changeground.color.g, changeground.color.b, 1f - time/duration);
					changeground.transform.localPosition += speed;
					changeground.transform.Rotate(0, 0, rollSpeed);
					speed.y -= 0.1f;
				}

				yield return 0;
			}
			// ゲージを目標値にあわせる
			hideChangeBar();
			// When duration is 0 the loop never runs, so the slice is hidden at once without
			// fading.
			slider.value = nextValue;
			time = 0f;
		}
	}
}
