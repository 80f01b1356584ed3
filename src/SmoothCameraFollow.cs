/*
 * Moves the camera toward a followed player each LateUpdate and animates its orthographic size.
 * SetPlayer must be called before following starts; until then LateUpdate does nothing.
 */
using UnityEngine;
using System.Collections;

public class SmoothCameraFollow : MonoBehaviour
{
    Camera mainCamera;
    [Header("Values")]
    public float offset;
    public float smoothLerp;

    Transform playerTr;
    Transform thisTransform;
    Vector3 StartDistance;
    Vector3 StartPos;

    float startView;

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
        thisTransform = GetComponent<Transform>();

        StartPos = thisTransform.position;
        startView = mainCamera.orthographicSize;

        ResetPosition();
    }

    void LateUpdate()
    {
        if (playerTr == null)
        {
            return;
        }

        Vector3 PlayerStandardPos = playerTr.position; // Instants the player's position

        Vector3 FixPosition = PlayerStandardPos + StartDistance; // Creates this Object's position
        Vector3 CamPos = new Vector3(FixPosition.x, FixPosition.y, FixPosition.z); // Makes Cam to position on that position.

        float distance = Vector3.Distance(CamPos, thisTransform.position);

        // The camera moves only once it is farther than offset from its goal, and each frame it
        // covers the fraction smoothLerp * deltaTime of the gap.
        if (distance > offset)
        {
            thisTransform.position = Vector3.Lerp(thisTransform.position, CamPos, smoothLerp * Time.deltaTime);
        }


    }

    public void SetPlayer(Transform player)
    {
        playerTr = player;
        // This reduces to (0, camera y - player y, 0), so the camera sits straight above the
        // player: a camera at y 20 and a player at y 1 give (0, 19, 0).
        StartDistance = new Vector3(playerTr.position.x, thisTransform.position.y, playerTr.position.z) - playerTr.position; // Make Start Distance.
    }

    void ResetPosition()
    {
        thisTransform.position = StartPos;
    }

    public void IncreaseFieldOfView(float targetValue)
    {
        // Stopping by name first keeps two zooms from fighting over orthographicSize.
        StopCoroutine("IncreaseFieldOfView_CR");
        StartCoroutine("IncreaseFieldOfView_CR", targetValue);
    }

    IEnumerator IncreaseFieldOfView_CR(float targetValue)
    {

        float startValue = mainCamera.orthographicSize;
        float t = 0;
        float lerpTime = 0.3f;

        while (t < 1.0f)
        {

            t += Time.deltaTime / lerpTime;
            // t can pass 1 on the last frame, but Mathf.Lerp clamps it, so the size ends exactly
            // on targetValue.
            mainCamera.orthographicSize = Mathf.Lerp(startValue, targetValue, t);
            yield return null;
        }
    }

    public void ResetFieldOfView()
    {
        mainCamera.orthographicSize = startView;
    }

}
