/*
 * Passes a renderer's invisibility event on to the BulletMovement_Singleplayer found on this
 * object or a parent.
 */
using UnityEngine;

public class Bullet_OnBecameInvisible : MonoBehaviour {

	private BulletMovement_Singleplayer bulletMovement_Singleplayer;

	private void Awake () {
		bulletMovement_Singleplayer = GetComponentInParent<BulletMovement_Singleplayer> ();
	}

	private void OnBecameInvisible () {
		bulletMovement_Singleplayer.OnBecameInvisible ();
	}

}
