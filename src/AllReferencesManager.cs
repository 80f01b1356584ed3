/*
 * Gathers the references one body needs: its own components assigned in the inspector, and
 * scene-wide managers found by tag or name in Awake. Awake also decides between single-player and
 * multiplayer from the active scene's name. It then treats the body as the local player, an AI or
 * an online opponent according to which movement component is assigned. Rotation goes through
 * rotateTr, which picks a transform from the current cannon type and the rotate type stored by
 * SetRotationType, so other components read it at use time instead of caching one transform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AllReferencesManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one value; each Awake overwrites it from the scene name,
    /// and other classes read it as AllReferencesManager.isMulti.
    /// </summary>
    public static bool isMulti = false;

    public RotateType rotateType { get; set; }
    public Transform currentBodieTr { get; set; }
    /// <summary>
    /// Mob-generating cannons win over rotateType; CANNON and ROLLING both turn only upgradesTr,
    /// while TANK_FULL and any other value turn the whole mesh.
    /// </summary>
    public Transform rotateTr
    {
        get
        {
            if (upgradeManager.currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS)
                return mobGenRotateTr;
            else if (rotateType == RotateType.TANK_FULL) return meshTr;
            else if (rotateType == RotateType.CANNON) return upgradesTr;
            else if (rotateType == RotateType.ROLLING) return upgradesTr;
            return meshTr;
        }
    }
    /// <summary>
    /// Non-null only while the rotate type is ROLLING, returning whatever transform was last passed
    /// to SetRotationType.
    /// </summary>
    public Transform rollingTr
    {
        get
        {
            if (rotateType == RotateType.ROLLING) return currentBodieTr;
            else return null;
        }
    }
    /// <summary>
    /// These three flags are set only in Awake from which movement reference is assigned, so more
    /// than one can be true if several are filled in.
    /// </summary>
    public bool isPlayer { get; set; }
    public bool isAI { get; set; }
    public bool isOnlinePlayer { get; set; }
    
    [Header("COMMON REFERENCES")]
    public Rigidbody thisRb;
    public Transform thisTr;
    public ShootManager shootManager;
    public MobGeneratingManager mobGeneratingManager;
    public MobGeneratingManager_Multiplayer mobGeneratingManager_Multiplayer;
    public StatsManager statsManager;
    public UpgradeManager upgradeManager;
    public VisibilityManager visibilityManager;

    [Header("PLAYER REFERENCES")]
    public PlayerMovement playerMovement;

    [Header("ENEMY REFERENCES")]
    public AIMovement aiMovement;

    [Header("MULTIPLAYER ENEMY REFERENCES")]
    public MultiplayerEnemyMovement multiplayerEnemyMovement;

    [Header("ROTATION")]
    public Transform upgradesTr;
    public Transform meshTr;
    public Transform mobGenRotateTr;

    #region REFERENCES
    public Ui_Manager ui_Manager { get; set; }
    public AIEnemies_Manager aiEnemies_Manager { get; set; }
    public MultiplayerController multiplayerController { get; set; }
    public GameValues_Manager gameValues_Manager { get; set; }
    public GameUi_Manager gameUi_Manager { get; set; }
    public MPUi_Manager mpUi_Manager;
    public GameController gameController { get; set; }
    public Shapes_Manager shapes_Manager { get; set; }
    public Diamonds_Manager diamonds_Manager { get; set; }
    public Particles_Manager particles_Manager { get; set; }
    public Audio_Manager audio_Manager { get; set; }
    public SmoothCameraFollow smoothCameraFollow { get; set; }
    public Protection_Manager protection_Manager { get; set; }
    public BulletPoolManager bulletPoolManager { get; set; }
    #endregion

    private void Awake()
    {
        // Exact, case-sensitive match on the scene name; any other scene counts as single-player.
        isMulti = SceneManager.GetActiveScene().name.Equals("MultiplayerScene");
        isPlayer = playerMovement != null;
        isAI = aiMovement != null;
        isOnlinePlayer = multiplayerEnemyMovement != null;
        // Each branch looks up only the managers of that mode, so the other mode's references stay
        // null and code using them has to check isMulti first.
        if (!isMulti) {
            ui_Manager = GameObject.FindWithTag("Ui_Manager").GetComponent<Ui_Manager>();
            aiEnemies_Manager = GameObject.FindWithTag("AIEnemies_Manager").GetComponent<AIEnemies_Manager>();
        }  else {
            mpUi_Manager = GameObject.Find("MPUi_Manager").GetComponent<MPUi_Manager>();
            multiplayerController = GameObject.FindGameObjectWithTag("MultiplayerController").GetComponent<MultiplayerController>();
        }
        gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();
        gameUi_Manager = GameObject.FindWithTag("GameUi_Manager").GetComponent<GameUi_Manager>();
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        shapes_Manager = GameObject.FindWithTag("Shapes_Manager").GetComponent<Shapes_Manager>();
        diamonds_Manager = GameObject.FindWithTag("Diamonds_Manager").GetComponent<Diamonds_Manager>();
        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
        audio_Manager = GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();
        // The follow script is taken from the object tagged MainCamera.
        smoothCameraFollow = GameObject.FindWithTag("MainCamera").GetComponent<SmoothCameraFollow>();
        bulletPoolManager = GameObject.FindGameObjectWithTag("BulletPoolManager").GetComponent<BulletPoolManager>();
        // Protection_Manager sits on this same GameObject rather than being searched for in the
        // scene.
        protection_Manager = GetComponent<Protection_Manager>();
    }
    /// <summary>
    /// Resets the three rotation transforms; upgradesTr is tipped 90 degrees about X while the mesh
    /// and the mob-generation pivot return to no rotation.
    /// </summary>
    public void InitiazeTransforms() 
    {
        meshTr.rotation = Quaternion.identity;
        upgradesTr.rotation = Quaternion.Euler(90f, 0, 0);
        mobGenRotateTr.rotation = Quaternion.identity;
    }

    /// <summary>
    /// rotateTr and rollingTr read these fields on every access, so a change here takes effect the
    /// next time either is read.
    /// </summary>
    public void SetRotationType(RotateType tempType, Transform tempTransform) 
    {
        rotateType = tempType;
        currentBodieTr = tempTransform;
    }
}
