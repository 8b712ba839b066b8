/*
 * Play records a timer for a view: the latest Time among all its timed parts. UpdateHandles, given
 * each frame's elapsed seconds, counts every timer down and runs its onEnd once it reaches zero.
 * Both collections are static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using BattleServer.Shared.Model;

namespace BattleClient.Logic
{
	/// <summary>
	/// The skills' view data by skill id, and the skills being played: each ends once the last of its
	/// view's timed parts is due.
	/// </summary>
	public static class SkillModuleUtil
	{
		private class Handle
		{
			public float time;
			public Action onEnd;
		}

		private static readonly Dictionary<int, SkillModuleView> views = new Dictionary<int, SkillModuleView>();
		private static readonly List<Handle> handles = new List<Handle>();

		public static SkillModuleView FindSkillModuleView(int skillId)
		{
			SkillModuleView view;
			views.TryGetValue(skillId, out view);
			return view;
		}

		public static void CacheSkillResources(int skillId, SkillModuleView view)
		{
			views[skillId] = view;
		}

		public static void Play(SkillModuleView view, Action onEnd)
		{
			// A null view, or one with no timed parts, stays at zero and ends on the next
			// UpdateHandles.
			float time = 0;
			if (view != null)
			{
				foreach (var parts in new SkillModuleView.DelayModule[][] { view.HpDamage, view.HpHeal, view.MpDamage, view.MpHeal, view.Status, view.Effect, view.Audio })
				{
					foreach (var part in parts ?? new SkillModuleView.DelayModule[0])
					{
						time = Math.Max(time, part.Time);
					}
				}
			}
			handles.Add(new Handle { time = time, onEnd = onEnd });
		}

		public static void UpdateHandles(float deltaTime)
		{
			// Works on a copy so that finished handles can be removed while the list is walked.
			// For example, a timer of 1.2 is 0.2 after a step of 1.0 and ends on the next step.
			foreach (var handle in handles.ToArray())
			{
				handle.time -= deltaTime;
				if (handle.time <= 0)
				{
					handles.Remove(handle);
					handle.onEnd();
				}
			}
		}
	}
}
