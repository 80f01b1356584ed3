/*
 * On pointer down, applies this button's upgrade type to the local player's upgrade manager and
 * plays the upgrade sound; both managers are found by tag once in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickableButton : MonoBehaviour, IPointerDownHandler {

	public UpgradeType type;

	private GameController gameController;
	private Audio_Manager audio_Manager;

	private void Awake () {
		// Both lookups throw if no object carries the tag, so this button needs those scene
		// objects to exist.
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		audio_Manager = GameObject.FindWithTag ("Audio_Manager").GetComponent<Audio_Manager> ();
	}

	public void OnPointerDown(PointerEventData eventData){
		gameController.playerReferencesManager.upgradeManager.Upgrade (type);
		audio_Manager.Upgrade ();
	}

}
