// Stand-in for DOTween (DG.Tweening): DOTween Pro's DOTweenAnimation component, a tween set in the inspector. The scenes
// make only Scale tweens on the component's own transform, with no delay, and the game only restarts them.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public enum DOTweenAnimationType
	{
		Scale
	}
}

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType;
		public float duration = 1f;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public bool autoPlay = true;
		public Vector3 endValueV3;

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
				tween.Kill();
			}
		}

		/// <summary>
		/// Plays the tween again from its start values (fromHere only matters for a relative tween, which is not made here).
		/// </summary>
		public void DORestart(bool fromHere = false)
		{
			if (!OwnTween())
			{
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

		// With DOTween Pro's default ease, OutQuad (also DOTween's default for a new tween).
		private void CreateTween()
		{
			Transform tr = transform;
			tween = Tweens.To(tr, () => tr.localScale, x => tr.localScale = x, endValueV3, duration, Tweens.Lerp);
			tween.owner = this;
			tween.autoKill = false;
			tween.SetLoops(loops, loopType);
		}
	}
}
