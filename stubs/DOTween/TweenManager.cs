// Stand-in for DOTween (DG.Tweening): the loop that moves every tween once a frame (EngineHost.Frame calls it after Update).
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
		}

		internal static int Kill(object target)
		{
			int count = 0;
			for (int i = 0; i < tweens.Count; i++)
			{
				Tween tween = tweens[i];
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.Kill();
					count++;
				}
			}
			return count;
		}

		internal static void Update()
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
