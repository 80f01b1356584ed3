/*
 * Keeps a reusable set of copies of one prefab, all parented under this object. Awake builds
 * startNumber copies up front. Trigger hands out the first inactive copy, or makes a new one when
 * every copy is active, and places, scales and activates it. ResetEverything deactivates all
 * copies so that later Trigger calls can reuse them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicPoolManager : MonoBehaviour {

	public GameObject item;
	public int startNumber;
	/// <summary>
	/// Holds every copy this pool has made. Copies are never removed, so the pool only grows.
	/// </summary>
	private List<GameObject> list;

	void Awake(){
		list = new List<GameObject>();

		for(int i=0; i < startNumber; i++){
			AddToList();
		}
	}

	public GameObject Trigger(Vector3 position, Quaternion rotation, Vector3 scale){

		// The first copy that is inactive in the hierarchy counts as free. Objects go back to the
		// pool only by being deactivated elsewhere or by ResetEverything.
		foreach(GameObject go in list){
			if(!go.activeInHierarchy){
				Trigger(go, position, rotation, scale);
				return go;
			}
		}

		GameObject newGo = AddToList();
		Trigger(newGo, position, rotation, scale);
		return newGo;
	}

	void Trigger(GameObject go, Vector3 position, Quaternion rotation, Vector3 scale){
		// Copies are children of the pool, so the requested scale is divided by the pool's x
		// scale. For a uniformly scaled pool, that keeps the world size equal to the request: a
		// request of 4 under a pool of scale 2 gives a local scale of 2.
		go.transform.localScale = scale/this.transform.localScale.x;
		go.transform.rotation = rotation;
		go.transform.position = position;
		go.gameObject.SetActive(true);
	}

	public void ResetEverything(){
		foreach(GameObject go in list){
			go.SetActive(false);
		}
	}

	GameObject AddToList(){
		GameObject go = Instantiate(item);
		// Passing true keeps the prefab's world pose when it is parented.
		go.transform.SetParent(this.transform,true);
		list.Add(go);
		return go;
	}
}
