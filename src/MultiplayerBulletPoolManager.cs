/*
 * Pools bullets mirrored from other players in the shared gameController.bulletsInRoom dictionary,
 * marked isMultiplayerBullet. Trigger first reuses the bullet that already carries the requested
 * ID. Otherwise it claims the first free bullet, one whose ID is -1, or creates a new one. It then
 * assigns the ID, places the bullet and activates it. ResetWithID frees a player's bullets by
 * setting their IDs back to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerBulletPoolManager : MonoBehaviour {

	public GameController gameController;
	public GameObject item;
	public int startNumber;

	void Awake(){
		for(int i=0; i < startNumber; i++){
			AddToList();
		}
	}

	public BulletInfo Trigger(Vector3 position, Quaternion rotation, Vector3 scale, int ID){
		
		BulletInfo currentBullet, lastPotentialBullet = null;
		
		foreach(KeyValuePair<string, BulletInfo> pair in gameController.bulletsInRoom){
			currentBullet = pair.Value;
			//Always checking for bullet with the same ID first...
			if(currentBullet.isMultiplayerBullet && currentBullet.ID == ID){
				Trigger(currentBullet, position, rotation, scale);
				return currentBullet;
			}
			//Continue looping, and remember any potential ID = -1...
			else if(lastPotentialBullet == null && currentBullet.isMultiplayerBullet && currentBullet.ID == -1){
				lastPotentialBullet = currentBullet;
			}
		}
		//If not found any existing bullet with the same ID, replacing the PotentialBullet with our ID...
		if(lastPotentialBullet != null){
			currentBullet = lastPotentialBullet;
			SetupBullet(currentBullet, ID);
			Trigger(currentBullet, position, rotation, scale);
			return currentBullet;
		}
		//If there are not any available bullets, adding them to the bullet list...
		currentBullet = AddToList();
		SetupBullet(currentBullet, ID);
		Trigger(currentBullet, position, rotation, scale);
		return currentBullet;
	}

	void Trigger(BulletInfo cb, Vector3 position, Quaternion rotation, Vector3 scale){
		cb.transform.position = position;
		cb.transform.rotation = rotation;
		// Only scale.x is used, so scale is uniform.
		cb.transform.localScale = new Vector3(scale.x,scale.x,scale.x);
		cb.gameObject.SetActive(true);
	}

	void SetupBullet(BulletInfo cb, int ID){
		cb.ID = ID;
	}

	public void ResetEverything(){
		foreach(KeyValuePair<string, BulletInfo> pair in gameController.bulletsInRoom){
			pair.Value.gameObject.SetActive(false);
		}
	}

	public void ResetWithID(int ID){
		int ownerID;
		foreach(KeyValuePair<string, BulletInfo> pair in gameController.bulletsInRoom){
			// Integer division treats the thousands part of a bullet ID as its owner: 3042/1000
			// gives 3. Freed bullets keep their active state, and only their ID changes.
			ownerID = pair.Value.ID/1000;
			if(ownerID == ID){
				pair.Value.ID = -1;
			}
		}
	}

	BulletInfo AddToList(){
		// The multiplayer counter supplies the dictionary key and name only. The bullet's own ID
		// starts at -1, which marks it free for Trigger.
		int cbID = gameController.GetNextMultiplayerBulletID();

		GameObject go = Instantiate(item);
		go.name = cbID + string.Empty;
		go.transform.SetParent(this.transform,true);
		go.SetActive(false);

		BulletInfo bullet = new BulletInfo(go, -1);
		bullet.isMultiplayerBullet = true;
		AddToList(go.name, bullet);
		return bullet;
	}

	public void AddToList(string key, BulletInfo bullet){
		gameController.AddBullet(key,bullet);
	}
}
