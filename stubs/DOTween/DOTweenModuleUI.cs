// Stand-in for DOTween (DG.Tweening): the UI module's shortcuts on CanvasGroup and Image.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweens.To(target, () => target.alpha, x => target.alpha = x, endValue, duration, Tweens.Lerp);
		}

		/// <summary>
		/// Tweens the alpha of the image's colour only.
		/// </summary>
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Tweens.To(target, () => target.color.a, x => target.color = WithAlpha(target.color, x), endValue, duration, Tweens.Lerp);
		}

		internal static Color WithAlpha(Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}
	}
}
