// Stand-in for DOTween (DG.Tweening): the ease curves, with DOTween's formulas.
using System;

namespace DG.Tweening
{
	internal static class EaseManager
	{
		/// <summary>
		/// Eased fraction for a time inside one loop of the given duration.
		/// </summary>
		internal static float Evaluate(Ease ease, float time, float duration)
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			switch (ease)
			{
				case Ease.Linear:
					return time / duration;
				case Ease.InOutQuad:
					time /= duration * 0.5f;
					if (time < 1f)
					{
						return 0.5f * time * time;
					}
					time -= 1f;
					return -0.5f * (time * (time - 2f) - 1f);
				case Ease.InCirc:
					time /= duration;
					return -((float)Math.Sqrt(1f - time * time) - 1f);
				case Ease.OutCirc:
					time = time / duration - 1f;
					return (float)Math.Sqrt(1f - time * time);
				default:
					time /= duration;
					return -time * (time - 2f);
			}
		}
	}
}
