/*
 * Blinks one arrow by swapping which of two sprites is enabled, timed in Update against the
 * arrow's own running clock. A nextTime of zero marks the arrow as stopped.
 */
using App.Controller.Quest;
using UnityEngine;
using App.Util;

namespace App.View.Battle
{
	public class BattleSpeedArrowView : ViewBase
	{
		[SerializeField]
		private UISprite spriteDisable;

		[SerializeField]
		private UISprite spriteEnable;

		private bool isEnable;

		private float nextTime;
		private float currnetTime;

		[SerializeField]
		private float durationEnable = 0.3f;

		[SerializeField]
		private float durationDisable = 0.2f;

		/// <summary>
		/// 点滅中がどうかのプロパティ
		/// </summary>
		/// <value><c>true</c> if this instance is enable; otherwise, <c>false</c>.</value>
		public bool IsEnable {
			get { return isEnable; }
			set {
				isEnable = value;
				spriteEnable.enabled = isEnable;
				spriteDisable.enabled = !isEnable;
			}
		}
			
		/// <summary>
		/// 点滅開始処理
		/// </summary>
		/// <param name="durationEnable">Enableになっている時間</param>
		/// <param name="durationDisable">Disableになっている時間</param>
		public void StartBlink(float durationEnable = 0.3f, float durationDisable = 0.2f)
		{
			this.durationEnable = durationEnable;
			this.durationDisable = durationDisable;
			this.IsEnable = true;
			// Dims the disabled sprite while blinking; StopBlink sets it back to white.
			this.spriteDisable.color = new Color (0.2f, 0.2f, 0.2f, 1f);
			// The first switch comes durationDisable seconds after start, even though the arrow
			// starts enabled.
			nextTime = currnetTime + durationDisable;
		}

		/// <summary>
		/// 点滅停止
		/// </summary>
		public void StopBlink()
		{
			nextTime = 0;
			this.IsEnable = false;
			this.spriteDisable.color = Color.white;
		}

		private void Update()
		{
			if(nextTime == 0)
			{
				return;
			}

			currnetTime += Time.deltaTime;
			// At most one switch happens per frame. Each switch schedules the next from the
			// previous deadline rather than from the current time, so the phases do not drift.
			if(nextTime < currnetTime)
			{
				IsEnable = !IsEnable;
				float time = IsEnable ? durationEnable : durationDisable;
				nextTime += time;
			}
		}
	}
}
