/*
 * Moves a pooled bullet forward, easing its speed from endSpeed plus 10 down to endSpeed, and
 * deactivates it once bulletTime seconds have passed since it was enabled.
 */
using UnityEngine;

public class BulletMovement_Shop : MonoBehaviour {

	public float endSpeed;
	public float bulletTime;

	private Transform thisTr;
	private float startTime;
	private float speed;
	private float startSpeed;
	private float timePassed;

	private void Awake() {
		thisTr = GetComponent<Transform>();
	}

	private void OnEnable() {
		startTime = Time.time;
		speed = endSpeed + 10;
		startSpeed = speed;
		timePassed = 0;
	}

	void Update() {
		timePassed += Time.deltaTime;
		// Speed reaches endSpeed after one sixth of bulletTime and then stays there, because Lerp
		// clamps its factor at 1.
		speed = Mathf.Lerp(startSpeed, endSpeed, timePassed / (bulletTime / 6));
		if (Time.time - startTime <= bulletTime) {
			thisTr.Translate(Vector3.forward * speed * Time.deltaTime);
		} else {
			DisableBullet();
		}
	}

	private void DisableBullet() {
		this.gameObject.SetActive(false);
	}
}
