/*
 * Pools single-player bullets inside the shared gameController.bulletsInRoom dictionary. The same
 * dictionary also holds the multiplayer pool's bullets. Awake pre-creates startNumber bullets,
 * each registered under its numeric ID as a string. Trigger reuses the first inactive bullet that
 * is not a multiplayer bullet, or adds a new one. It then binds the bullet to the caller's
 * references manager and activates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletPoolManager : MonoBehaviour {

	public GameController gameController;
	public GameObject item;
	public int startNumber;

	void Awake(){
		for(int i=0; i < startNumber; i++){
			AddToList();
		}
	}

	public BulletInfo Trigger(Vector3 position, Quaternion rotation, Vector3 scale, AllReferencesManager referencesManager){

		foreach(KeyValuePair<string, BulletInfo> pair in gameController.bulletsInRoom){
			// Multiplayer bullets share this dictionary, so they are skipped. Only inactive local
			// bullets count as free.
			if(!pair.Value.isMultiplayerBullet && !pair.Value.gameObject.activeInHierarchy){
				Trigger(pair.Value, position, rotation, scale, referencesManager);
				return pair.Value;
			}
		}

		BulletInfo newBullet = AddToList();
		Trigger(newBullet, position, rotation, scale, referencesManager);
		return newBullet;
	}

	void Trigger(BulletInfo bullet, Vector3 position, Quaternion rotation, Vector3 scale, AllReferencesManager referencesManager){
		// A reused bullet may last have been fired for a different references manager, so the
		// owner references are rebound on every trigger.
		bullet.bulletMovement.ID = bullet.ID;
		bullet.bulletMovement.localReferencesManager = referencesManager;
		bullet.bulletLogic.localReferencesManager = referencesManager;
		bullet.transform.position = position;
		bullet.transform.rotation = rotation;
		// Only scale.x is used, which keeps the bullet uniformly scaled.
		bullet.transform.localScale = new Vector3(scale.x,scale.x,scale.x);
		bullet.gameObject.SetActive(true);
	}

	public void ResetEverything(){
		foreach(KeyValuePair<string, BulletInfo> pair in gameController.bulletsInRoom){
			pair.Value.gameObject.SetActive(false);
		}
	}

	BulletInfo AddToList(){
		// The ID comes from gameController and doubles as the GameObject name and the dictionary
		// key.
		int bulletID = gameController.GetNextBulletID();

		GameObject go = Instantiate(item);
		go.name = bulletID + string.Empty;
		go.transform.SetParent(this.transform,true);
		// New bullets start inactive, so they count as free until Trigger activates them.
		go.SetActive(false);

		BulletInfo bullet = new BulletInfo(go, bulletID);
		AddToList(go.name, bullet);
		return bullet;
	}

	public void AddToList(string key, BulletInfo bullet){
		gameController.AddBullet(key,bullet);
	}
}
