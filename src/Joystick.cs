/*
 * Splits touch input between two virtual sticks. A new touch left of half this RectTransform's
 * width goes to the movement stick, and any other touch goes to the shoot stick. Each stick keeps
 * one finger. Later drag and release events are routed by pointer ID to whichever stick owns that
 * finger.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour,  IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public CustomJoystick joystickMovement, joystickShoot;

	private float halfSize;

	void Start(){
		// The split line is half the width of this RectTransform's rect. It is compared against
		// pointer positions in IsMovementFinger.
		halfSize = GetComponent<RectTransform>().rect.size.x/2;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		// A touch is taken only if the target stick has no finger and the other stick does not
		// already own this pointer ID. A second touch on an occupied side is ignored.
		if(!joystickMovement.HasFinger() && !joystickShoot.CheckFingerID(eventData.pointerId) && IsMovementFinger(eventData.position)){
			joystickMovement.OnPointerDown(eventData);
			return;
		}
		if(!joystickShoot.HasFinger() && !joystickMovement.CheckFingerID(eventData.pointerId) && !IsMovementFinger(eventData.position)){
			joystickShoot.OnPointerDown(eventData);
			return;
		}
	
	}

	public void OnPointerUp(PointerEventData eventData){
		// The movement stick is checked first. One pointer ID is only ever handed to one stick, so
		// at most one branch runs.
		if(joystickMovement.CheckFingerID(eventData.pointerId)){
			joystickMovement.OnPointerUp(eventData);
		}
		else if(joystickShoot.CheckFingerID(eventData.pointerId)){
			joystickShoot.OnPointerUp(eventData);
		}
	}

	public void OnDrag (PointerEventData eventData)
	{
		if (joystickMovement.CheckFingerID (eventData.pointerId)) {
			joystickMovement.OnDrag (eventData);
			return;
		} else if (joystickShoot.CheckFingerID (eventData.pointerId)) {
			joystickShoot.OnDrag (eventData);
			return;
		}
	}

	private bool IsMovementFinger(Vector2 pos){
		return pos.x < halfSize;
	}
}
