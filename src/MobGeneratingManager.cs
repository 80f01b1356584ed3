/*
 * Runs a local body's orbiting mobs from two fixed pools of triangle and square objects, each
 * registered with the game controller under a fresh ID in Awake. Begin picks one pool from the
 * current upgrade's mob type and starts a coroutine that activates its mobs one per
 * timeBetweenShots interval at evenly spaced ring positions. After that, LateUpdate queues a
 * delayed respawn for any mob that has gone inactive. LateUpdate also publishes target and speed
 * for the mobs to follow: an offset along rotateTr.forward while isShooting, otherwise zero. In
 * multiplayer each spawn, disable and target change is also sent through the multiplayer
 * controller, and Stop cancels all pending work and disables the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobGeneratingManager : MonoBehaviour
{
    [Header("REFERENCES")]
    public AllReferencesManager localReferencesManager;
    public GameObject[] mobTriangles;
    public GameObject[] mobSquares;

    /// <summary>
    /// Parallel to mobTriangles and mobSquares index for index; the wrappers carry the ID, start
    /// range and generating flag.
    /// </summary>
    private MobInfo[] customMobTriangles;
    private MobInfo[] customMobSquares;
    /// <summary>
    /// Aliases one of the two arrays above once Begin runs; it is null until then, which the
    /// canPlay check in LateUpdate guards against.
    /// </summary>
    private MobInfo[] currentMobs;

    private Vector3 end;
    [HideInInspector]
    public bool isShooting = false;

    private bool canPlay = false;
    /// <summary>
    /// Makes the stop message fire once per shooting burst: set when sent, and cleared on every
    /// frame that sends a target update.
    /// </summary>
    private bool sentStopShootingToServer = false;
    [HideInInspector]
    public bool stopLookRotating = true;

    private Vector3[] positionsTriangles;
    private Vector3[] positionsSquares;

    #region PROPERTIES
    public Vector3 target { get; set; }
    public float speed { get; set; }
    #endregion
    private void Awake()
    {
        customMobTriangles = new MobInfo[mobTriangles.Length];
        customMobSquares = new MobInfo[mobSquares.Length];
        // IDs come from the same counter as bullets, so mobs and bullets share one ID space; each
        // object is renamed to its ID because mobsInRoom is keyed by the ID as a string.
        int ID;
        for (int i = 0; i < customMobTriangles.Length; i++)
        {
            ID = localReferencesManager.gameController.GetNextBulletID();
            mobTriangles[i].name = ID + "";
            customMobTriangles[i] = new MobInfo(mobTriangles[i], Vector3.zero, localReferencesManager, ID);
            localReferencesManager.gameController.AddMob(mobTriangles[i].name, customMobTriangles[i]);
        }
        for (int i = 0; i < customMobSquares.Length; i++)
        {
            ID = localReferencesManager.gameController.GetNextBulletID();
            mobSquares[i].name = ID + "";
            customMobSquares[i] = new MobInfo(mobSquares[i], Vector3.zero, localReferencesManager, ID);
            localReferencesManager.gameController.AddMob(mobSquares[i].name, customMobSquares[i]);
        }

        InitSphericalPositions();
    }
    private void LateUpdate()
    {
        if (!canPlay) return;
        if (currentMobs.Length == 0) return;
        speed = localReferencesManager.statsManager.bulletSpeed;
        for (int i = 0; i < currentMobs.Length; i++)
        {
            // isGenerating stops a second respawn coroutine from being queued for a mob that is
            // already waiting.
            if (!currentMobs[i].gameObject.activeInHierarchy && !currentMobs[i].isGenerating) 
            {
                currentMobs[i].isGenerating = true;
                StartCoroutine("RegenerateMob",currentMobs[i]);
            }
        }
        if (isShooting)
        {
            // An offset rather than a world point: with forward (0,0,1) the target is (0,0,15),
            // and zero when not shooting.
            end = localReferencesManager.rotateTr.forward * 15f;
            stopLookRotating = false;
            if (AllReferencesManager.isMulti)
            {
                sentStopShootingToServer = false;
                // Sent on every frame while shooting, not only when the target changes.
                localReferencesManager.multiplayerController.SendMobTargetUpdate(end, localReferencesManager.statsManager.bulletSpeed);
            }
        }
        else 
        {
            end = Vector3.zero;
            stopLookRotating = true;
            if(AllReferencesManager.isMulti && !sentStopShootingToServer)
            {
                sentStopShootingToServer = true;
                localReferencesManager.multiplayerController.Send_StopShootingMobs();
            }
        }
        target = end;
    }
    /// <summary>
    /// Places unit vectors on a circle in the XZ plane, advancing the angle by 360 divided by the
    /// pool size; four triangles land at 0, 90, 180 and 270 degrees, about (1,0,0), (0,0,1),
    /// (-1,0,0) and (0,0,-1).
    /// </summary>
    private void InitSphericalPositions()
    {
        positionsTriangles = new Vector3[customMobTriangles.Length];
        float stepAngle = 360f / customMobTriangles.Length;
        float angle = 0;
        float rad = 0;
        float x = 0;
        float z = 0;
        for (int i = 0; i < customMobTriangles.Length; i++) 
        {
            rad = angle * Mathf.Deg2Rad;
            x = Mathf.Cos(rad);
            z = Mathf.Sin(rad);
            positionsTriangles[i] = new Vector3(x, 0, z);
            angle += stepAngle;
        }

        positionsSquares = new Vector3[customMobSquares.Length];
        stepAngle = 360f / customMobSquares.Length;
        for (int i = 0; i < customMobSquares.Length; i++)
        {
            rad = angle * Mathf.Deg2Rad;
            x = Mathf.Cos(rad);
            z = Mathf.Sin(rad);
            positionsSquares[i] = new Vector3(x, 0, z);
            angle += stepAngle;
        }
    }
    private Vector3 GetRandomPosition() 
    {
        float x = Random.Range(0f, 1f);
        float z = (1f - x);
        if (Random.Range(0, 2) == 0) x *= -1f;
        if (Random.Range(0, 2) == 0) z *= -1f;
        return new Vector3(z, 0, x) * Random.Range(3f, 6f) * localReferencesManager.thisTr.lossyScale.x * 2;
    }

    private Vector3 GetSphericalPosition(int i, MobType type) 
    {
        // Any other mob type gets the origin.
        if (type == MobType.TRIANGLE) return positionsTriangles[i];
        else if (type == MobType.SQUARE) return positionsSquares[i];
        return Vector3.zero;
    }
    /// <summary>
    /// Clearing isGenerating first lets LateUpdate queue this mob again after it next goes
    /// inactive; the start position comes from the mob's movement script, so startPosRange must be
    /// set before this is called.
    /// </summary>
    private void SetupMob(MobInfo mob) 
    {
        mob.isGenerating = false;
        mob.transform.localPosition = mob.mobMovement.GetRealStartPosition();
        mob.gameObject.SetActive(true);

        if (AllReferencesManager.isMulti)
        {
            // The mob type goes over the network as 0 for triangle and 1 for square, the codes
            // MobGeneratingManager_Multiplayer.Init expects; other types are sent as 0.
            int type = 0;
            MobType tempType = localReferencesManager.upgradeManager.currentBaseUpgrade.mobType;
            if (tempType == MobType.TRIANGLE) type = 0;
            else if (tempType == MobType.SQUARE) type = 1;
            localReferencesManager.multiplayerController.Send_SpawnMob(mob.ID,type, mob.startPosRange, localReferencesManager.statsManager.penetration);
        }
    }
    #region COROUTINES

    IEnumerator MobGeneration()
    {
        MobType type = localReferencesManager.upgradeManager.currentBaseUpgrade.mobType;
        int maxMobs = 0;
        // Begin picks currentMobs from the same upgrade field, so for these two types maxMobs
        // matches the length of currentMobs.
        if (type == MobType.TRIANGLE) maxMobs = customMobTriangles.Length;
        else if (type == MobType.SQUARE) maxMobs = customMobSquares.Length;
        for (int i = 0; i < maxMobs; i++) 
        {
            // The wait comes before each spawn, so the first mob appears one interval after Begin.
            yield return new WaitForSeconds(localReferencesManager.statsManager.timeBetweenShots);
            currentMobs[i].startPosRange = GetSphericalPosition(i, type);
            SetupMob(currentMobs[i]);
        }
    }
    IEnumerator RegenerateMob(MobInfo mob)
    {
        yield return new WaitForSeconds(localReferencesManager.statsManager.timeBetweenShots);
        SetupMob(mob);
    }
    #endregion
    public void Begin() 
    {
        if(localReferencesManager.upgradeManager.currentBaseUpgrade.mobType == MobType.TRIANGLE)
        {
            currentMobs = customMobTriangles;
        }
        else
        {
            currentMobs = customMobSquares;
        }
        canPlay = true;
        // StopAllCoroutines in Stop ends this coroutine along with any queued RegenerateMob.
        StartCoroutine("MobGeneration");
    }
    /// <summary>
    /// Stops pending spawns and respawns too, since both run as coroutines here. The disabled mobs
    /// are marked as generating, so the next Begin brings them back one per interval.
    /// </summary>
    public void Stop() 
    {
        canPlay = false;
        StopAllCoroutines();
        if (currentMobs == null) return;
        if (currentMobs.Length == 0) return;
        for (int i = 0; i < currentMobs.Length; i++) 
        {
            DisableMob(currentMobs[i].ID);
            currentMobs[i].isGenerating = true;
        }
    }

    public void StartShooting() 
    {
        isShooting = true;
    }
    public void StopShooting() 
    {
        isShooting = false;
    }
    /// <summary>
    /// Only the local player's copy tells the server; the object is found through the controller's
    /// shared registry by its string ID.
    /// </summary>
    private void DisableMob(int ID) 
    {
        if (AllReferencesManager.isMulti && localReferencesManager.isPlayer)
        {
            localReferencesManager.multiplayerController.Send_DisableBullet(ID);
        }
        localReferencesManager.gameController.mobsInRoom[ID + ""].gameObject.SetActive(false);
    }
}
