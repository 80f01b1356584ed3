// Stand-in for DOTween (DG.Tweening): making a tween on a value, and the in-between values of each value type.
using System;
using UnityEngine;

namespace DG.Tweening
{
	internal static class Tweens
	{
		internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> relativeAdd = null)
		{
			TweenerCore<T> tween = new TweenerCore<T>(target, getter, setter, endValue, duration, lerp, relativeAdd);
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

		internal static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}

		internal static float Add(float a, float b)
		{
			return a + b;
		}

		internal static Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		internal static Color Add(Color a, Color b)
		{
			return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		}

		internal static Vector3 Snap(Vector3 v)
		{
			return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
		}
	}
}
