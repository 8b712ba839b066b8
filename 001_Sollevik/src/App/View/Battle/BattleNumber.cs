/*
 * Animates an integer label from its current value to a clamped target over a duration, then calls
 * an optional callback. The label text itself is the stored value: Value parses it, so the label
 * must always hold integer text. ChangeValue records the start and end values. The Animate
 * coroutine, started and stopped by name, lerps between them each frame. StopChange jumps to the
 * end and does not call the callback.
 */
using System;
using UnityEngine;
using System.Collections;

namespace App.View.Battle
{
	/// <summary>
	/// バトル数値ビュー
	/// </summary>
	public class BattleNumber : MonoBehaviour
	{
		private const int NUMBER_MAX = 10000;

		[SerializeField]
		protected UILabel label;

		private int prevAmount;
		private int nextAmount;
		private float time;
		private float duration;
		private Action onComplete;

		/// <summary>
		/// 数値を現在から指定量増減する（0未満、最大値以上には設定されない）
		/// </summary>
		/// <param name="diffAmount">量</param>
		/// <param name="maxAmount">最大値</param>
		/// <param name="duration">時間</param>
		public void ChangeAmount(int diffAmount, int maxAmount, float duration = 0f, Action onComplete = null)
		{
			// The new value comes from the label's current number: label 40, diffAmount 25 and
			// maxAmount 50 give 65, which is clamped to 50.
			ChangeValue(Value + diffAmount, maxAmount, duration, onComplete);
		}

		/// <summary>
		/// 数値を変化させる（0未満、最大値以上には設定されない）
		/// </summary>
		/// <param name="value">値</param>
		/// <param name="maxAmount">最大値</param>
		/// <param name="duration">変化にかかる時間</param>
		public void ChangeValue(int value, int maxAmount, float duration = 0f, Action onComplete = null)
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
			prevAmount = Value;
			nextAmount = Mathf.Clamp(value, 0, maxAmount);
			this.duration = duration;
			this.onComplete = onComplete;
			// If the object is inactive no coroutine runs, so the label keeps its old text and
			// onComplete is not called.
			if (gameObject.activeInHierarchy)
			{
				// アニメ開始
				StartCoroutine("Animate");
			}
		}

		/// <summary>
		/// 数値が変化しているのを中止する
		/// </summary>
		public void StopChange()
		{
			// ギミックでUIを無効化中は速度中断や即時書き換えせず完全無視する
			if (App.Controller.Quest.QuestProcessController.IsUiDisabled)
			{
				return;
			}

			StopCoroutine("Animate");
			label.text = nextAmount.ToString();
			time = 0f;
		}

		/// <summary>
		/// 変化コルーチン
		/// </summary>
		/// <returns>The animate.</returns>
		private IEnumerator Animate()
		{
			// 一定時間数値を変化させる
			while (time < duration)
			{
				// The int cast truncates: going from 0 to 100 over 1 second, the label reads 25 at
				// time 0.25.
				label.text = ((int)Mathf.Lerp(prevAmount, nextAmount, time/duration)).ToString();
				time += Time.deltaTime;
				yield return 0;
			}
			// 数値を目標値にあわせる
			label.text = nextAmount.ToString();
			time = 0f;

			if (onComplete != null) onComplete();
		}

		/// <summary>
		/// 値
		/// </summary>
		public int Value {
			get {
				return Int32.Parse(label.text);
			}
			set {
				label.text = value.ToString();
			}
		}

		public void setFontColor(Color color)
		{
			label.color = color;
		}

		public UILabel GetLabel()
		{
			return this.label;
		}
	}
}
