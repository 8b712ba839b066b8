/*
 * Base class for per-owner timed callbacks. The owner drives Update with frame delta times, and
 * subclasses schedule actions with WaitAction or WaitActionKey to run once a duration has passed
 * on the state's own clock. Keyed actions can be cancelled by key, and ClearAction drops every
 * pending one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステートシステムではなく独立アクション状態の実装
/// - 好き勝手に複数設定できる
/// </summary>
namespace App.Util.ActionStateManager
{
	public abstract class ActionState<T>
	{
		/// <summary>
		/// A scheduled callback; fireTime is the clock value that must be passed before it runs.
		/// </summary>
		protected class DelayAction
		{
			public string key;
			public float currentTime, fireTime;
			public Action action;

			public DelayAction(string key, float currentTime, float fireTime, Action action)
			{
				this.key = key;
				this.currentTime = currentTime;
				this.fireTime = fireTime;
				this.action = action;
			}
		}

		protected T owner;

		/// <summary>
		/// Sums every delta passed to Update; it starts at zero and is never reset, so every
		/// schedule is measured against it.
		/// </summary>
		protected float currentTime;

		protected List<DelayAction> actions = new List<DelayAction>();

		public ActionState()
		{

		}

		public ActionState(T owner)
		{
			SetOwner(owner);
		}

		public void SetOwner(T owner)
		{
			this.owner = owner;
		}

		public virtual void Update(float aDeltaTime)
		{
			currentTime += aDeltaTime;
			// The clock advances before pending actions are checked, so a callback sees a time
			// that already includes this frame.
			ExecuteDelayActions();
		}

		protected void WaitAction(float duration, Action action)
		{
			// Unkeyed actions get an empty key, so RemoveWaitActionKey with an empty string
			// cancels all of them.
			actions.Add(new DelayAction(string.Empty, currentTime, currentTime + duration, action));
		}

		protected void WaitActionKey(string key, float duration, Action action)
		{
			actions.Add(new DelayAction(key, currentTime, currentTime + duration, action));
		}

		public void ClearAction()
		{
			actions.Clear();
		}

		public bool RemoveWaitActionKey(string key)
		{
			return actions.RemoveAll(a => a.key == key) > 0;
		}

		protected void ExecuteDelayActions()
		{
			// An action fires only when fireTime is strictly below the clock: scheduled at 1.0 for
			// 0.5 gives 1.5, and an Update that reaches exactly 1.5 waits one more frame. The
			// ready list is a snapshot, so actions scheduled from inside a callback run no earlier
			// than the next Update.
			var readyActions = actions.FindAll((action) => action.fireTime < currentTime);
			foreach (var action in readyActions)
			{
				action.action();
				actions.Remove(action);
			}
		}
	}
}
