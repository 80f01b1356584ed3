// Stand-in for DOTween (DG.Tweening): the shortcut extensions on Transform, Material and Component.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweens.To(target, () => target.localScale, x => target.localScale = x, endValue, duration, Tweens.Lerp);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Tweens.To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, Tweens.Lerp);
		}

		/// <summary>
		/// Tweens the main texture offset.
		/// </summary>
		public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
		{
			return Tweens.To(target, () => target.mainTextureOffset, x => target.mainTextureOffset = x, endValue, duration, Tweens.Lerp);
		}

		/// <summary>
		/// Kills the tweens whose target is this component, where they stand. Returns how many were killed.
		/// </summary>
		public static int DOKill(this Component target)
		{
			return TweenManager.Kill(target);
		}
	}
}
