/*
 * Links a mob GameObject to its spawn range and components. The constructor sets the MobMovement's
 * mob back-reference to this object and copies the ID into BulletLogic when one is present. The
 * object must carry a MobMovement, or the constructor throws. BulletLogic is optional.
 */
using UnityEngine;

public class MobInfo
{
	public GameObject gameObject;
	public Transform transform;
	public Vector3 startPosRange;
	public BulletLogic bulletLogic;
	/// <summary>
	/// ID stays -1 until the constructor assigns it.
	/// </summary>
	public int ID = -1;
	public bool isGenerating = true;
	public MobMovement mobMovement;

	public MobInfo (GameObject go, Vector3 startPos, AllReferencesManager localReferencesManager, int ID){
		this.ID = ID;
		gameObject = go;
		startPosRange = startPos;
		transform = gameObject.GetComponent<Transform>();
		bulletLogic = gameObject.GetComponent<BulletLogic>();
		mobMovement = gameObject.GetComponent<MobMovement>();
		mobMovement.mob = this;
		if(bulletLogic != null){
			bulletLogic.ID = ID;
		}
	}
}
