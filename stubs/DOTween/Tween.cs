// Stand-in for DOTween (DG.Tweening): Tween and Tweener, a value that moves from its start to its end over time.
using System;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal object owner;
		internal float duration;
		internal float delay;
		internal Ease easeType = DOTween.defaultEaseType;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal TweenCallback onComplete;
		internal bool autoKill = true;
		internal bool active = true;
		internal bool playing = true;
		internal bool startupDone;
		internal float elapsedDelay;
		internal double elapsed;

		internal abstract void Startup();

		/// <summary>
		/// Writes the value for a fraction (0..1, not yet eased) of the given loop.
		/// </summary>
		internal abstract void Apply(int loop, float time);

		internal bool TargetGone()
		{
			// Unity's null rule: a destroyed object equals null while the reference is still held.
			return target is UnityEngine.Object unityTarget && unityTarget == null;
		}

		internal void Step(float dt)
		{
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay)
				{
					return;
				}
				dt = elapsedDelay - delay;
			}
			EnsureStartup();
			elapsed += dt;
			if (loops > 0 && elapsed >= (double)duration * loops)
			{
				Apply(loops - 1, duration);
				Finish();
				return;
			}
			if (duration <= 0f)
			{
				return;
			}
			int loop = (int)Math.Floor(elapsed / duration);
			Apply(loop, (float)(elapsed - (double)loop * duration));
		}

		// The start and end values are taken once, when the tween first moves.
		void EnsureStartup()
		{
			if (!startupDone)
			{
				Startup();
				startupDone = true;
			}
		}

		internal void Finish()
		{
			playing = false;
			if (autoKill)
			{
				active = false;
			}
			if (onComplete != null)
			{
				try
				{
					onComplete();
				}
				catch (Exception e)
				{
					// DOTween's safe mode: an error inside a tween callback is reported, not thrown.
					UnityEngine.EngineHost.Exceptions.Add(e);
					Console.WriteLine("DOTween: an error inside a tween callback was taken care of: " + e);
				}
			}
		}

		/// <summary>
		/// Back to the start values (if it already ran) and playing again from the delay.
		/// </summary>
		internal void Restart()
		{
			if (startupDone)
			{
				Apply(0, 0f);
			}
			elapsed = 0;
			elapsedDelay = 0f;
			active = true;
			playing = true;
			TweenManager.Add(this);
		}

		internal void Kill()
		{
			active = false;
			playing = false;
		}

		/// <summary>
		/// Loop index and time inside it turned into the eased fraction, with Yoyo's backward loops mirrored.
		/// </summary>
		internal float Eased(int loop, float time)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				time = duration - time;
			}
			return EaseManager.Evaluate(easeType, time, duration);
		}
	}

	public abstract class Tweener : Tween
	{
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly Func<T> getter;
		private readonly Action<T> setter;
		private readonly Func<T, T, float, T> lerp;
		private readonly T endValue;
		private T startValue;

		internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Startup()
		{
			startValue = getter();
		}

		internal override void Apply(int loop, float time)
		{
			float eased = Eased(loop, time);
			// Incremental: each finished loop adds one more change on top of the start.
			setter(lerp(startValue, endValue, loopType == LoopType.Incremental ? loop + eased : eased));
		}
	}
}
