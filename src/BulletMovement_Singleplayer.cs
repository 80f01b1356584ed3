/*
 * Restarts the bullet at the stats speed each time it is enabled, moves it every frame, and
 * disables it when it goes offscreen in single-player.
 */
using UnityEngine;

public class BulletMovement_Singleplayer : MonoBehaviour {

	public BulletMovement bulletMovement;

	private void OnEnable(){
		bulletMovement.Init(bulletMovement.localReferencesManager.statsManager.bulletSpeed);
	}

	private void Update(){
		bulletMovement.NextMove();
	}

	public void OnBecameInvisible(){
		// The same component exists on multiplayer scenes, so the mode check keeps offscreen
		// bullets alive there.
		if(!AllReferencesManager.isMulti){
			bulletMovement.DisableBullet();
		}
	}

}
