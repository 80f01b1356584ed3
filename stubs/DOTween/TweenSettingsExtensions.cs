// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetDelay, SetLoops, OnComplete).
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.easeType = ease;
			}
			return t;
		}

		/// <summary>
		/// Only before the tween starts, as in DOTween.
		/// </summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.creationLocked)
			{
				t.delay = delay;
			}
			return t;
		}

		/// <summary>
		/// loops -1 repeats for ever; 0 counts as 1.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && t.active && !t.creationLocked)
			{
				if (loops < -1)
				{
					loops = -1;
				}
				else if (loops == 0)
				{
					loops = 1;
				}
				t.loops = loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>
		/// Called once, when the last loop ends (never for endless loops). Replaces an earlier callback.
		/// </summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onComplete = action;
			}
			return t;
		}
	}
}
