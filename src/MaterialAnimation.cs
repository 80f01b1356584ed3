/*
 * Scrolls this renderer's material texture offset by offset every duration seconds with linear
 * easing. The loop repeats forever, and incremental looping adds to the offset each cycle instead
 * of resetting it.
 */
using UnityEngine;
using DG.Tweening;

public class MaterialAnimation : MonoBehaviour {

	private Material mat;
	public float duration;
	public Vector2 offset = Vector2.one;

	void Start () {
		mat = GetComponent<Renderer>().material;
		mat.DOOffset(offset, duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
	}
}
