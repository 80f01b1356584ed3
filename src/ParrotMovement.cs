/*
 * Turns this object each LateUpdate to face the same way as its owner's rotateTr, the transform
 * PlayerMovement aims with the shoot stick.
 */
using UnityEngine;

public class ParrotMovement : MonoBehaviour {

	AllReferencesManager localReferencesManager;
	private Transform thisTr;

	void Awake(){
		this.thisTr = GetComponent<Transform>();

		// The owner is expected exactly five levels up the hierarchy. Moving this object elsewhere
		// breaks the lookup.
		localReferencesManager = thisTr.parent.parent.parent.parent.parent.GetComponent<AllReferencesManager>();
	}
	
	void LateUpdate () {
		thisTr.rotation = Quaternion.LookRotation (localReferencesManager.rotateTr.forward, Vector3.up);
	}
}
