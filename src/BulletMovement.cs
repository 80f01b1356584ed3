/*
 * Moves a bullet forward each time an outside caller invokes NextMove, after Init has set its
 * speeds and start time. The bullet starts 10 units per second above endSpeed and eases down over
 * bulletTime / 6 seconds: endSpeed 9 starts at 19 and reaches 9 after about 0.83 s. Lerp clamps,
 * so the speed then stays at endSpeed until the bullet deactivates after 5 seconds.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    public AllReferencesManager localReferencesManager;
    [HideInInspector]
    public int ID = -1;
    float startTime;
    float speed;
    float endSpeed;
    float startSpeed;
    float bulletTime = 5f;
    float timePassed;
    Transform thisTr;

    void Awake()
    {
        thisTr = GetComponent<Transform>();
    }

    public void Init(float endSpeed)
    {
        startTime = Time.time;
        this.endSpeed = endSpeed;
        speed = endSpeed + 10f;
        startSpeed = speed;
        timePassed = 0f;
    }

    public void NextMove()
    {
        timePassed += Time.deltaTime;
        speed = Mathf.Lerp(startSpeed, endSpeed, timePassed / (bulletTime / 6f));
        if (Time.time - startTime <= bulletTime)
        {
            thisTr.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            DisableBullet();
        }
        
    }

    public void DisableBullet()
    {
        // Only player-owned bullets in multiplayer tell the server they are disabled.
        if (localReferencesManager != null && AllReferencesManager.isMulti && localReferencesManager.isPlayer)
        {
            localReferencesManager.multiplayerController.Send_DisableBullet(ID);
        }
        gameObject.SetActive(false);
    }
}
