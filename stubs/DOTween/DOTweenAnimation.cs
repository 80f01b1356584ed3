// Stand-in for DOTween (DG.Tweening): DOTween Pro's DOTweenAnimation component, a tween set in the inspector.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public enum DOTweenAnimationType
	{
		None,
		Move,
		LocalMove,
		Scale,
		Color,
		Fade
	}
}

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType;
		// What is tweened; left empty, the first fitting component of this object (Transform for Move, LocalMove and
		// Scale; SpriteRenderer, a UI Graphic (Image, Text, TextMeshProUGUI), Renderer or, for Fade, CanvasGroup).
		public Component target;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public bool isRelative;
		public bool autoPlay = true;
		public Vector3 endValueV3;
		public float endValueFloat;
		public Color endValueColor = new Color(1f, 1f, 1f, 1f);

		[System.NonSerialized]
		private Tween tween;

		void Awake()
		{
			if (autoPlay)
			{
				CreateTween();
			}
		}

		void OnDestroy()
		{
			if (OwnTween())
			{
				tween.Kill(false);
			}
		}

		/// <summary>
		/// Plays the tween again from its start values (fromHere, for a relative tween: from the current values).
		/// </summary>
		public void DORestart(bool fromHere = false)
		{
			if (!OwnTween())
			{
				CreateTween();
				return;
			}
			if (fromHere && isRelative)
			{
				tween.Kill(false);
				CreateTween();
				return;
			}
			tween.Restart();
		}

		// A copy made by Instantiate may still hold the original's tween; that one is not this component's.
		private bool OwnTween()
		{
			return tween != null && tween.active && ReferenceEquals(tween.owner, this);
		}

		private void CreateTween()
		{
			tween = Make();
			if (tween == null)
			{
				return;
			}
			tween.owner = this;
			tween.autoKill = false;
			tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
		}

		private Tween Make()
		{
			Component t = target;
			Transform tr = t != null ? t.transform : transform;
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
					return Tweens.To(tr, () => tr.position, x => tr.position = x, endValueV3, duration, Tweens.Lerp, Relative<Vector3>(Tweens.Add));
				case DOTweenAnimationType.LocalMove:
					return Tweens.To(tr, () => tr.localPosition, x => tr.localPosition = x, endValueV3, duration, Tweens.Lerp, Relative<Vector3>(Tweens.Add));
				case DOTweenAnimationType.Scale:
					return Tweens.To(tr, () => tr.localScale, x => tr.localScale = x, endValueV3, duration, Tweens.Lerp, Relative<Vector3>(Tweens.Add));
				case DOTweenAnimationType.Color:
					return MakeColor(t != null ? t : FindColorTarget(false));
				case DOTweenAnimationType.Fade:
					return MakeFade(t != null ? t : FindColorTarget(true));
				default:
					return null;
			}
		}

		private System.Func<T, T, T> Relative<T>(System.Func<T, T, T> add)
		{
			return isRelative ? add : null;
		}

		private Component FindColorTarget(bool fade)
		{
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				return sprite;
			}
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				return graphic;
			}
			Renderer rend = GetComponent<Renderer>();
			if (rend != null)
			{
				return rend;
			}
			if (fade)
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				if (group != null)
				{
					return group;
				}
			}
			return null;
		}

		private Tween MakeColor(Component t)
		{
			System.Func<Color, Color, Color> add = Relative<Color>(Tweens.Add);
			SpriteRenderer sprite = t as SpriteRenderer;
			if (sprite != null)
			{
				return Tweens.To(sprite, () => sprite.color, x => sprite.color = x, endValueColor, duration, Tweens.Lerp, add);
			}
			Graphic graphic = t as Graphic;
			if (graphic != null)
			{
				return Tweens.To(graphic, () => graphic.color, x => graphic.color = x, endValueColor, duration, Tweens.Lerp, add);
			}
			Renderer rend = t as Renderer;
			if (rend != null)
			{
				Material mat = rend.material;
				return Tweens.To(mat, () => mat.color, x => mat.color = x, endValueColor, duration, Tweens.Lerp, add);
			}
			return null;
		}

		private Tween MakeFade(Component t)
		{
			System.Func<float, float, float> add = Relative<float>(Tweens.Add);
			SpriteRenderer sprite = t as SpriteRenderer;
			if (sprite != null)
			{
				return Tweens.To(sprite, () => sprite.color.a, x => sprite.color = DOTweenModuleUI.WithAlpha(sprite.color, x), endValueFloat, duration, Tweens.Lerp, add);
			}
			Graphic graphic = t as Graphic;
			if (graphic != null)
			{
				return Tweens.To(graphic, () => graphic.color.a, x => graphic.color = DOTweenModuleUI.WithAlpha(graphic.color, x), endValueFloat, duration, Tweens.Lerp, add);
			}
			Renderer rend = t as Renderer;
			if (rend != null)
			{
				Material mat = rend.material;
				return Tweens.To(mat, () => mat.color.a, x => mat.color = DOTweenModuleUI.WithAlpha(mat.color, x), endValueFloat, duration, Tweens.Lerp, add);
			}
			CanvasGroup group = t as CanvasGroup;
			if (group != null)
			{
				return Tweens.To(group, () => group.alpha, x => group.alpha = x, endValueFloat, duration, Tweens.Lerp, add);
			}
			return null;
		}
	}
}
