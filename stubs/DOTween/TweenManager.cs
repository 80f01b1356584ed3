// Stand-in for DOTween (DG.Tweening): the loop that moves every tween once a frame, on EngineHost.Updated.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal static class TweenManager
	{
		private static readonly List<Tween> tweens = new List<Tween>();
		private static readonly HashSet<Tween> known = new HashSet<Tween>();

		internal static void SetCapacity(int capacity)
		{
			if (tweens.Capacity < capacity)
			{
				tweens.Capacity = capacity;
			}
		}

		internal static void Add(Tween tween)
		{
			if (known.Add(tween))
			{
				tweens.Add(tween);
			}
			// Subscribed again on every add, so a host reset that drops the listeners does not stop tweening.
			EngineHost.Updated -= Update;
			EngineHost.Updated += Update;
		}

		internal static int Kill(object target, bool complete)
		{
			int count = 0;
			// Only the tweens that exist now: one made by an OnComplete fired here is not killed with them.
			int existing = tweens.Count;
			for (int i = 0; i < existing; i++)
			{
				Tween tween = tweens[i];
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		private static void Update()
		{
			float dt = Time.deltaTime;
			// Tweens made during this pass (in a callback) start moving next frame.
			int count = tweens.Count;
			for (int i = 0; i < count; i++)
			{
				Tween tween = tweens[i];
				if (!tween.active)
				{
					continue;
				}
				if (tween.TargetGone())
				{
					tween.active = false;
					continue;
				}
				if (tween.playing)
				{
					tween.Step(dt);
				}
			}
			tweens.RemoveAll(Dead);
		}

		private static bool Dead(Tween tween)
		{
			if (tween.active)
			{
				return false;
			}
			known.Remove(tween);
			return true;
		}
	}
}
