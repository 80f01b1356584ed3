/*
 * Mirrors an opponent's mobs on this client from network messages instead of generating them.
 * Awake fills both pools with placeholder wrappers whose ID is -1. SpawnMob either reuses a mob
 * already registered under the given ID or claims the first placeholder of the requested type,
 * binds it to the network ID and registers it. UpdateTarget and StopShooting set the target, speed
 * and shooting flags that the mobs' movement reads.
 */
using UnityEngine;

public class MobGeneratingManager_Multiplayer : MonoBehaviour
{
    public AllReferencesManager localReferencesManager;
    public GameObject[] mobTriangles;
    public GameObject[] mobSquares;

    private MobInfo[] customMobTriangles;
    private MobInfo[] customMobSquares;
    private MobInfo[] currentMobs;

    #region PROPERTIES
    public Vector3 target { get; set; }
    public float speed { get; set; }
    #endregion

    private Vector3 end;
    [HideInInspector]
    public bool isShooting = false;
    private int initializedTriangles = 0;
    [HideInInspector]
    public bool stopLookRotating = true;

    private void Awake()
    {
        customMobTriangles = new MobInfo[mobTriangles.Length];
        customMobSquares = new MobInfo[mobSquares.Length];
        for (int i = 0; i < customMobTriangles.Length; i++)
        {
            mobTriangles[i].name = "MOB_NOT_INITIALIZED";
            // An ID of -1 marks a slot not yet bound to a network ID; no references manager is
            // passed for these remote mobs.
            customMobTriangles[i] = new MobInfo(mobTriangles[i], Vector3.zero, null, -1);
        }
        for (int i = 0; i < customMobSquares.Length; i++)
        {
            mobSquares[i].name = "MOB_NOT_INITIALIZED";
            customMobSquares[i] = new MobInfo(mobSquares[i], Vector3.zero, null, -1);
        }
    }
    public void Init(int mobType)
    {
        // 0 selects triangles and 1 squares; any other code leaves currentMobs unchanged.
        if (mobType == 0) currentMobs = customMobTriangles;
        else if (mobType == 1) currentMobs = customMobSquares;
    }
    public void SpawnMob(int ID, int mobType, Vector3 startPositionRange) 
    {
        Init(mobType);
        MobInfo mob = null;
        // The lookup covers every registered mob, so a repeated spawn for a known ID reactivates
        // that mob instead of claiming another slot.
        if (localReferencesManager.gameController.mobsInRoom.ContainsKey(ID + ""))
        {
            mob = localReferencesManager.gameController.mobsInRoom[ID + ""];
        }
        else if (mobType == 0)
        {
            for (int i = 0; i < customMobTriangles.Length; i++) 
            {
                if (customMobTriangles[i].ID == -1)
                {
                    mob = customMobTriangles[i];
                    mob.ID = ID;
                    // bulletLogic is checked for null because not every mob object has one.
                    if (mob.bulletLogic != null) mob.bulletLogic.ID = ID;
                    mob.gameObject.name = ID + "";
                    localReferencesManager.gameController.AddMob(mob.ID + "", mob);
                    break; 
                }
            }
        }
        else if (mobType == 1)
        {
            for (int i = 0; i < customMobSquares.Length; i++)
            {
                if (customMobSquares[i].ID == -1)
                {
                    mob = customMobSquares[i];
                    mob.ID = ID;
                    if (mob.bulletLogic != null) mob.bulletLogic.ID = ID;
                    mob.gameObject.name = ID + "";
                    localReferencesManager.gameController.AddMob(mob.ID + "", mob); 
                    break;
                }
            }
        }

        // Reached when every slot of the type is already bound or the type code is neither 0 nor
        // 1; the spawn is logged and dropped.
        if (mob == null)
        {
            DebugCanvas.Log("ERROR FINDING MOB!");
            return;
        }

        mob.startPosRange = startPositionRange;
        mob.transform.localPosition = mob.mobMovement.GetRealStartPosition();
        mob.gameObject.SetActive(true);
    }

    public void StartShooting() 
    {
        isShooting = true;
        stopLookRotating = false;
    }
    public void StopShooting() 
    {
        isShooting = false;
        stopLookRotating = true;
    }
    /// <summary>
    /// Every target update also turns shooting on, so the first update after StopShooting resumes
    /// it.
    /// </summary>
    public void UpdateTarget(Vector3 localPosition, float speed) 
    {
        this.speed = speed;
        this.target = localPosition;
        if (!isShooting) StartShooting();
    }
}
