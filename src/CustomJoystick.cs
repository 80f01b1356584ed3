using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One on-screen stick. The finger's press point is the stick's centre; the drag from there gives
/// the direction, the angle and how far the stick is pushed, full at radius screen pixels.
/// </summary>
public class CustomJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public RectTransform knob;
	public float radius = 100f;

	[HideInInspector]
	public bool isDraging;

	private bool hasFinger;
	private int fingerID;
	private Vector2 pressPosition;
	private Vector2 inputDirection = Vector2.zero;
	private float inputValue;
	private float inputAngle;

	public bool HasFinger()
	{
		return hasFinger;
	}

	public bool CheckFingerID(int pointerId)
	{
		return hasFinger && fingerID == pointerId;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		hasFinger = true;
		fingerID = eventData.pointerId;
		pressPosition = eventData.position;
		knob.position = pressPosition;
	}

	/// <summary>
	/// The stick counts as used from the first drag, so a bare press neither moves nor fires.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		Vector2 offset = eventData.position - pressPosition;
		isDraging = true;
		inputValue = Mathf.Clamp01(offset.magnitude / radius);
		// A drag back onto the press point keeps the last direction and angle.
		if (offset.magnitude > 0f)
		{
			inputDirection = offset.normalized;
			// 0 degrees is screen up (world forward), 90 is screen right.
			inputAngle = Mathf.Atan2(inputDirection.x, inputDirection.y) * Mathf.Rad2Deg;
		}
		knob.position = pressPosition + inputDirection * inputValue * radius;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Reset();
	}

	public void Reset()
	{
		hasFinger = false;
		isDraging = false;
		inputDirection = Vector2.zero;
		inputValue = 0f;
		knob.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Unit length; screen x is world x and screen y is world z.
	/// </summary>
	public Vector2 GetInputDirection()
	{
		return inputDirection;
	}

	/// <summary>
	/// Turn about the world Y axis in degrees.
	/// </summary>
	public float GetInputAngles()
	{
		return inputAngle;
	}

	/// <summary>
	/// 0 at the centre, 1 at radius or beyond.
	/// </summary>
	public float GetInputValue()
	{
		return inputValue;
	}
}
