/*
 * Fires a pooled bullet every timeBetweenBullets seconds from the barrel's position, held at the
 * barrel's starting height, and restarts the cannon tween from the cannon's original scale after
 * each shot.
 */
using UnityEngine;
using DG.Tweening;

public class ShootManager_Shop : MonoBehaviour {

	[Header("REFERENCES")]
	public Transform barrel;
	public Transform cannon;
	public BasicPoolManager poolManager;
	public DOTweenAnimation cannonTween;
	[Header("Values")]
	public float timeBetweenBullets = 0.5f;

	/// <summary>
	/// Starting far in the past makes the first Update fire at once.
	/// </summary>
	private float lastShootTime = -100;
	private float shootY;
	private Vector3 startCannonScale;

	private void Awake() {
		shootY = barrel.position.y;
		startCannonScale = cannon.localScale;
	}

	void Update() {
		if (Time.time - lastShootTime >= timeBetweenBullets) {
			lastShootTime = Time.time;
			Vector3 targetPos = barrel.position;
			targetPos.y = shootY;
			poolManager.Trigger(targetPos, barrel.rotation, barrel.lossyScale);
			CanonsAnim();
		}
	}

	void CanonsAnim() {
		cannon.localScale = startCannonScale;
		cannonTween.DORestart(false);
	}
}
