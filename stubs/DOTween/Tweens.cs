// Stand-in for DOTween (DG.Tweening): making a tween on a value, and the in-between values of each value type.
using System;
using UnityEngine;

namespace DG.Tweening
{
	internal static class Tweens
	{
		internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			TweenerCore<T> tween = new TweenerCore<T>(target, getter, setter, endValue, duration, lerp);
			TweenManager.Add(tween);
			return tween;
		}

		internal static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
		}
	}
}
