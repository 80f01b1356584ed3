/*
 * Steers a computer-controlled tank. Update turns the rotating part toward lookDir every frame,
 * and once a second it picks one of four stages from the nearest target and the tank's health.
 * FixedUpdate runs the stage's steering method, applies the force, caps the speed and clamps the
 * body inside the level bounds. The stage methods share moveDir, lookDir, speedMultiplier,
 * tempDist and lookDirRotation, and Move uses whatever the latest one left. Until the tank first
 * becomes visible, canPlay stays false and AutoFarm simulates its progress instead. Die
 * deactivates the object and passes it to aiEnemies_Manager, and InitializeValues prepares it
 * again.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AIMovement : MonoBehaviour
{
    [Header("REFERENCES")]
    public AllReferencesManager referencesManager;
    public AudioSource audioSource_fire;
    public AudioClip shoot1;
    public AudioClip shoot2;
    [Header("VALUES")]
    public float rotateSpeed;
    [Header("UI")]
    public TextMeshPro infoText;
    [Header("DEBUG")]
    public bool notInteraclive;
    private bool shootSoundFlag = false;
    [HideInInspector]
    public float lastTime = -100f;
    private bool wasShooting = false;
    private float maxVelocity;
    private Transform targetShape;
    private Transform targetEnemy;
    private Vector3 moveDir;
    private Vector3 lookDir;
    private MovementStages currentStage;
    private Quaternion destRot;
    private float rotSpeedSimpleMove;
    private float tempDist;
    private float speedMultiplier = 1f;
    public string displayName { get; set; }
    public bool canPlay { get; set; }
    private DOTweenAnimation tweenDamage;

    void Awake()
    {
        canPlay = false;
    }

    void Start()
    {
        // Both Find calls need a child Mesh with a child BodyTop to exist, or Start throws on the
        // null result before maxVelocity is set.
        tweenDamage = transform.Find("Mesh").Find("BodyTop").GetComponent<DOTweenAnimation>();
        // With Rigidbody linear drag, a constant force F settles near the speed F / mass / drag,
        // so this is the cap FixedUpdate enforces. For example, movementSpeed 25, mass 1 and drag
        // 5 give 5. It is computed once here, so later changes to movementSpeed do not move the
        // cap.
        maxVelocity = referencesManager.statsManager.movementSpeed / referencesManager.thisRb.mass / referencesManager.thisRb.drag;
    }

    void OnDrawGizmos()
    {
        if (referencesManager == null)
        {
            return;
        }
        if (referencesManager.thisTr == null)
        {
            return;
        }
        if (canPlay == true)
        {
            if (currentStage == MovementStages.NORMAL)
            {
                Gizmos.color = Color.white;
            }
            else if (currentStage == MovementStages.HUNT)
            {
                Gizmos.color = Color.red;
            }
            else if (currentStage == MovementStages.FARM)
            {
                Gizmos.color = Color.green;
            }
            else if (currentStage == MovementStages.RUN)
            {
                Gizmos.color = Color.blue;
            }
        }
    }

    void Update()
    {
        if (notInteraclive == true)
        {
            return;
        }

        // No line in this class sets canPlay back to false, so once the tank has been visible it
        // keeps playing even after it becomes invisible.
        if (referencesManager.visibilityManager.isVisible == true)
        {
            canPlay = true;
        }

        if (canPlay == false)
        {
            AutoFarm();
            return;
        }

        if (referencesManager.rotateType == RotateType.ROLLING)
        {
            // The axis is perpendicular to the velocity on the ground plane, and the angle grows
            // with speed and shrinks with scale. For example, speed 2, localScale.x 1 and
            // deltaTime 0.02 give 2 × 360 / 12.56637 × 0.02 ≈ 1.15 degrees this frame.
            referencesManager.rollingTr.Rotate(Vector3.Cross(Vector3.up, referencesManager.thisRb.velocity), referencesManager.thisRb.velocity.magnitude * 360 / (12.56637f * referencesManager.thisTr.localScale.x) * Time.deltaTime, Space.World);
        }

        // lookDir stays zero until a hunting, farming or running stage sets it. SimpleMove never
        // changes it, so in NORMAL the top keeps facing its last target direction.
        if (lookDir != Vector3.zero)
        {
            destRot = Quaternion.LookRotation(lookDir, Vector3.up);
            referencesManager.rotateTr.rotation = Quaternion.RotateTowards(
            referencesManager.rotateTr.rotation, destRot, rotateSpeed * Time.deltaTime);
        }

        // Rotation above runs every frame, but target search and the stage choice run at most once
        // per second. lastTime starts at -100, so the first playing frame decides at once.
        if (Time.time - lastTime <= 1f)
        {
            return;
        }
        lastTime = Time.time;

        CheckForTarget();
        if (targetEnemy != null)
        {
            // The tank flees when either limit is crossed. With maxHealth 240 the eighth is 30, so
            // health 25 gives RUN. With maxHealth 100 the eighth is 12.5, so the fixed 20 decides.
            if (referencesManager.statsManager.health < 20f ||
                referencesManager.statsManager.health < referencesManager.statsManager.maxHealth/8f)
            {
                currentStage = MovementStages.RUN;
            }
            else
            {
                currentStage = MovementStages.HUNT;
            }
        }
        else if (targetShape != null)
        {
            currentStage = MovementStages.FARM;
        }
        else
        {
            currentStage = MovementStages.NORMAL;
        }
    }

    void FixedUpdate()
    {
        if (notInteraclive == true)
        {
            return;
        }

        if (canPlay == false)
        {
            return;
        }
        // Move must run before the cap so the force added this step is included in the clamp
        // below.
        Move();
        if (referencesManager.thisRb.velocity.magnitude > maxVelocity)
        {
            referencesManager.thisRb.velocity = referencesManager.thisRb.velocity.normalized * maxVelocity;
        }

        // A tank pushed past an x bound is placed back on it, and its x and y velocity are zeroed.
        // Past a z bound, y and z are zeroed. The other horizontal component is kept, so the tank
        // can slide along the wall.
        if (referencesManager.thisRb.position.x < -referencesManager.gameValues_Manager.ReturnLevelBounds().x)
        {
            referencesManager.thisRb.position = new Vector3(-referencesManager.gameValues_Manager.ReturnLevelBounds().x, referencesManager.thisRb.position.y, referencesManager.thisRb.position.z);
            referencesManager.thisRb.velocity = new Vector3(0f, 0f, referencesManager.thisRb.velocity.z);
        }
        else if (referencesManager.thisRb.position.x > referencesManager.gameValues_Manager.ReturnLevelBounds().x)
        {
            referencesManager.thisRb.position = new Vector3(referencesManager.gameValues_Manager.ReturnLevelBounds().x, referencesManager.thisRb.position.y, referencesManager.thisRb.position.z);
            referencesManager.thisRb.velocity = new Vector3(0f, 0f, referencesManager.thisRb.velocity.z);
        }
        if (referencesManager.thisRb.position.z < -referencesManager.gameValues_Manager.ReturnLevelBounds().z)
        {
            referencesManager.thisRb.position = new Vector3(referencesManager.thisRb.position.x, referencesManager.thisRb.position.y, -referencesManager.gameValues_Manager.ReturnLevelBounds().z);
            referencesManager.thisRb.velocity = new Vector3(referencesManager.thisRb.velocity.x, 0f, 0f);
        }
        else if (referencesManager.thisRb.position.z > referencesManager.gameValues_Manager.ReturnLevelBounds().z)
        {
            referencesManager.thisRb.position = new Vector3(referencesManager.thisRb.position.x, referencesManager.thisRb.position.y, referencesManager.gameValues_Manager.ReturnLevelBounds().z);
            referencesManager.thisRb.velocity = new Vector3(referencesManager.thisRb.velocity.x, 0f, 0f);
        }
    }

    /// <summary>
    /// Respawns the AI around the player's level. In 75% of cases a random offset of -10 to +9 is
    /// added, and the result is never below 1.
    /// </summary>
    public void InitializeValues()
    {
        // The upgrade and stat managers are reset before the experience grant, so the level is
        // rebuilt from zero. Health and the dead state are reset after the grant, so whatever it
        // changed is already in place.
        referencesManager.statsManager.SetUpgradeLevels();
        wasShooting = false;
        // The previous displayName is passed in, and its result replaces the label prefix used by
        // SetExp.
        displayName = referencesManager.gameValues_Manager.GetName(displayName);
        infoText.text = displayName + " (0)";
        // Gives SimpleMove a random starting heading on the ground plane.
        moveDir = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
        referencesManager.upgradeManager.Reset();
        referencesManager.statsManager.Reset();
        int playerLevel = 1;
        // When there is no player reference, the level starts from 1 before the random offset.
        if (referencesManager.gameController.playerReferencesManager != null)
        {
            playerLevel = referencesManager.gameController.playerReferencesManager.upgradeManager.level;
        }
        float rndValue = UnityEngine.Random.Range(0f, 1f);
        int randomAddLevel = 0;
        if (rndValue <= 0.75f)
        {
            randomAddLevel = UnityEngine.Random.Range(-10, 10);
        }
        playerLevel = playerLevel + randomAddLevel;
        if (playerLevel < 1)
        {
            playerLevel = 1;
        }
        // For example, player level 5 with an offset of -8 gives -3, which becomes 1, so only the
        // total experience for level 1 is granted.
        referencesManager.upgradeManager.EarnExp(referencesManager.gameController.GetTotalExpForLevel(playerLevel));
        referencesManager.statsManager.ResetHealth();
        referencesManager.statsManager.ResetDead();
    }

    #region Movement
    void Move()
    {
        // Each branch lets AvoidWall run after the stage method, so a heading toward a nearby wall
        // is replaced before the force is applied.
        if (currentStage == MovementStages.NORMAL)
        {
            SimpleMove();
            AvoidWall();
        }
        else if (currentStage == MovementStages.HUNT)
        {
            HuntingMove();
            AvoidWall();
        }
        else if (currentStage == MovementStages.FARM)
        {
            FarmingMove();
            AvoidWall();
        }
        else if (currentStage == MovementStages.RUN)
        {
            RunningMove();
            AvoidWall();
        }
        // The stage method only sets the direction. The force is applied here, scaled by
        // speedMultiplier as left by the latest stage method.
        referencesManager.thisRb.AddForce(moveDir.normalized * referencesManager.statsManager.movementSpeed * speedMultiplier);
        // Shoot is called on every physics step in the three target stages. On returning to
        // NORMAL, StopShooting runs once, guarded by wasShooting, which Shoot sets only when the
        // tank has cannons.
        if (currentStage == MovementStages.HUNT || 
            currentStage == MovementStages.FARM || 
            currentStage == MovementStages.RUN)
        {
            Shoot();
        }
        else
        {
            if (wasShooting == true)
            {
                wasShooting = false;
                StopShooting();
            }
        }
    }

    float lastTimeSimpleMove = -100f;
    float timeBetweenSimpleMove = 1f;
    /// <summary>
    /// Every timeBetweenSimpleMove seconds this picks a turn rate of 0, 20, 50 or 100 degrees per
    /// second, each with a 25% chance and a random sign. Between picks, moveDir is rotated by that
    /// rate on each call. Time.deltaTime inside FixedUpdate is the fixed step, so 50 degrees per
    /// second with a 0.02 step turns 1 degree per call.
    /// </summary>
    void SimpleMove()
    {
        speedMultiplier = 1f;
        if (Time.time - lastTimeSimpleMove >= timeBetweenSimpleMove)
        {
            lastTimeSimpleMove = Time.time;
            float rndValue = UnityEngine.Random.Range(0f, 1f);
            if (rndValue <= 0.25f)
            {
                rotSpeedSimpleMove = 0f;
            }
            else if (rndValue <= 0.5f)
            {
                rotSpeedSimpleMove = 20f;
            }
            else if (rndValue <= 0.75f)
            {
                rotSpeedSimpleMove = 50f;
            }
            else
            {
                rotSpeedSimpleMove = 100f;
            }
            if (Random.Range(0, 2) == 0)
            {
                rotSpeedSimpleMove *= -1f;
            }
        }
        moveDir = Quaternion.Euler(0f, rotSpeedSimpleMove * Time.deltaTime, 0f) * moveDir;
        moveDir.y = 0f;
    }
    float lastTimeHuntingMove = -100f;
    float timeBetweenHuntingMove = 1f;
    float rotSpeedHuntingMove = 90f;
    Quaternion lookDirRotation = Quaternion.identity;
    /// <summary>
    /// moveDir points at the enemy and is then turned by rotSpeedHuntingMove as a fixed angle, not
    /// a rate, so the tank circles or strafes rather than charging. For example, at 10 units with
    /// an angle of 75, it drives 75 degrees off the line to the target. The turret aims at the
    /// enemy, offset by the difficulty-dependent lookDirRotation.
    /// </summary>
    void HuntingMove()
    {
        speedMultiplier = 1f;
        moveDir = targetEnemy.position - referencesManager.thisTr.position;
        moveDir.y = 0f;
        lookDir = lookDirRotation * moveDir;
        tempDist = Vector3.Distance(referencesManager.thisTr.position, targetEnemy.position);
        // Within 6 units the angle is forced to 120 on every call without resetting the timer.
        // Between 6 and 8 units, if the timer has not run out, the previous angle is kept.
        if (tempDist <= 6f)
        {
            rotSpeedHuntingMove = 120f;
        }
        else if (Time.time - lastTimeHuntingMove >= timeBetweenHuntingMove)
        {
            timeBetweenHuntingMove = Random.Range(0.5f, 4f);
            lastTimeHuntingMove = Time.time;
            if (tempDist <= 8f)
            {
                rotSpeedHuntingMove = 90f + Random.Range(0f, 40f);
            }
            else if (tempDist <= 12f)
            {
                rotSpeedHuntingMove = 60f + Random.Range(0f, 30f);
            }
            else if (tempDist <= 15f)
            {
                rotSpeedHuntingMove = 30f + Random.Range(0f, 20f);
            }
            else
            {
                // Beyond 15 units the tank heads almost straight at the enemy, within ±10 degrees.
                rotSpeedHuntingMove = Random.Range(-10f, 10f);
            }
            lookDirRotation = referencesManager.gameController.GetDifficulty_RandomLookDir();
        }
        moveDir = Quaternion.Euler(0f, rotSpeedHuntingMove, 0f) * moveDir;
        moveDir.y = 0f;
    }
    float lastTimeFarmingMove = -100f;
    float timeBetweenFarmingMove = 1f;
    float rotSpeedFarmingMove = 90f;
    /// <summary>
    /// The turret aims straight at the shape without a random offset. Movement is slowed with
    /// speedMultiplier: 0.5 when closer than 6 units (orbiting at 120 degrees) or 10 or more away
    /// (straight approach), and otherwise 0.2 with a 90-degree sideways drift. When the timer has
    /// not run out in the middle band, the last angle is kept.
    /// </summary>
    void FarmingMove()
    {
        speedMultiplier = 0.2f;
        moveDir = targetShape.position - referencesManager.thisTr.position;
        moveDir.y = 0f;
        lookDir = moveDir;
        tempDist = Vector3.Distance(referencesManager.thisTr.position, targetShape.position);
        if (tempDist <= 6f)
        {
            speedMultiplier = 0.5f;
            rotSpeedFarmingMove = 120f;
        }
        else if (tempDist >= 10f)
        {
            speedMultiplier = 0.5f;
            rotSpeedFarmingMove = 0f;
        }
        else if (Time.time - lastTimeFarmingMove >= timeBetweenFarmingMove)
        {
            timeBetweenFarmingMove = Random.Range(0.5f, 1f);
            lastTimeFarmingMove = Time.time;
            rotSpeedFarmingMove = 90f;
            speedMultiplier = 0.2f;
        }
        moveDir = Quaternion.Euler(0f, rotSpeedFarmingMove, 0f) * moveDir;
        moveDir.y = 0f;
    }
    float lastTimeRunningMove = -100f;
    float timeBetweenRunningMove = 0.5f;
    float rotSpeedRunningMove = 90f;
    /// <summary>
    /// moveDir points away from the enemy, while lookDir flips the offset heading back toward it,
    /// so the tank retreats while still facing its attacker. The angular spread widens with
    /// distance, from ±20 degrees within 6 units to ±80 beyond 20.
    /// </summary>
    void RunningMove()
    {
        moveDir = referencesManager.thisTr.position - targetEnemy.position;
        moveDir.y = 0f;
        lookDir = lookDirRotation * moveDir * -1f;
        tempDist = Vector3.Distance(referencesManager.thisTr.position, targetEnemy.position);
        if (Time.time - lastTimeRunningMove >= timeBetweenRunningMove)
        {
            lastTimeRunningMove = Time.time;
            if (tempDist <= 6f)
            {
                rotSpeedRunningMove = Random.Range(-20f, 20f);
            }
            else if (tempDist <= 12f)
            {
                rotSpeedRunningMove = Random.Range(-40f, 40f);
            }
            else if (tempDist <= 20f)
            {
                rotSpeedRunningMove = Random.Range(-60f, 60f);
            }
            else
            {
                rotSpeedRunningMove = Random.Range(-80f, 80f);
            }
            // speedMultiplier is set only when this timer fires, so between picks the tank keeps
            // whatever multiplier the previous stage method left, for example 1 from hunting.
            speedMultiplier = referencesManager.gameController.GetDifficulty_RunSpeedMultiplier(tempDist);
            lookDirRotation = referencesManager.gameController.GetDifficulty_RandomLookDir();
        }
        moveDir = Quaternion.Euler(0f, rotSpeedRunningMove, 0f) * moveDir;
        moveDir.y = 0f;
    }

    /// <summary>
    /// Tanks with NO_CANNONS return before wasShooting is set. Normal cannons play a sound only
    /// when shootManager.Shoot reports a shot and the tank is visible, alternating between shoot1
    /// and shoot2.
    /// </summary>
    public void Shoot()
    {
        if (referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.NO_CANNONS)
        {
            return;
        }
        wasShooting = true;
        if (referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.NORMAL_CANNONS)
        {
            if (referencesManager.shootManager.Shoot() == true)
            {
                if (referencesManager.visibilityManager.isVisible == true)
                {
                    if (shootSoundFlag == true)
                    {
                        audioSource_fire.clip = shoot1;
                    }
                    else
                    {
                        audioSource_fire.clip = shoot2;
                    }
                    shootSoundFlag = !shootSoundFlag;
                    audioSource_fire.Play();
                }
            }
        }
        else if (referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS)
        {
            // Mob cannons run a cycle in which -100 marks an unset time. The first call starts
            // generation, StopShooting ends it after 2 seconds, and 1 second later both times are
            // cleared so the next call starts again. For example, a start at t=10 stops at t≥12
            // and restarts on the first call after t≥13.
            if (stopShootingMobsTime == -100f)
            {
                if (startedShootingMobsTime == -100f)
                {
                    startedShootingMobsTime = Time.time;
                    referencesManager.mobGeneratingManager.StartShooting();
                }
                if (Time.time - startedShootingMobsTime >= 2f)
                {
                    StopShooting();
                }
            }
            else
            {
                if (Time.time - stopShootingMobsTime >= 1f)
                {
                    startedShootingMobsTime = -100f;
                    stopShootingMobsTime = -100f;
                }
            }
        }
    }
    float startedShootingMobsTime = -100f;
    float stopShootingMobsTime = -100f;
    /// <summary>
    /// This acts only for mob-generating cannons. Because it records stopShootingMobsTime, a stop
    /// caused by leaving a shooting stage also starts the 1-second wait in Shoot.
    /// </summary>
    public void StopShooting()
    {
        if (referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS)
        {
            stopShootingMobsTime = Time.time;
            referencesManager.mobGeneratingManager.StopShooting();
        }
    }

    enum MovementStages
    {
        NORMAL,
        HUNT,
        FARM,
        RUN
    }
    #endregion /Movement

    #region Die
    /// <summary>
    /// The sound and particles play only when the tank is visible. Deactivating the object stops
    /// its Update and FixedUpdate until it is enabled again.
    /// </summary>
    public void Die()
    {
        if (referencesManager.visibilityManager.isVisible == true)
        {
            referencesManager.audio_Manager.Lose();
            referencesManager.particles_Manager.PlayLoseParticle(referencesManager.thisTr.position);
        }
        referencesManager.mobGeneratingManager.Stop();
        gameObject.SetActive(false);
        referencesManager.aiEnemies_Manager.SetEnemy(this);
    }
    #endregion /Die

    #region Level+Exp
    /// <summary>
    /// The label changes only while the tank is visible, so a tank that is off screen keeps showing
    /// its last shown value.
    /// </summary>
    public void SetExp(float exp)
    {
        if (referencesManager.visibilityManager.isVisible == true)
        {
            infoText.text = displayName + " (" + PrettyScore.BeautifyScore(exp) + ")";
        }
    }

    /// <summary>
    /// One available upgrade is chosen uniformly at random. When the list is empty, the level-up
    /// grants nothing.
    /// </summary>
    public void LevelUp()
    {
        List <UpgradeType> availableUpgrades = referencesManager.upgradeManager.GetAvailableUpgrades();
        if (availableUpgrades.Count > 0)
        {
            int randomUpgrade = Random.Range(0, availableUpgrades.Count);
            referencesManager.upgradeManager.Upgrade(availableUpgrades[randomUpgrade]);
        }
    }
    #endregion /Level+Exp

    #region Help
    Collider[] hitColliders = new Collider[50];
    /// <summary>
    /// OverlapBox takes half extents, so the search is a cube reaching huntDistance along each
    /// axis. Because the minimums start at huntDistance, corner hits farther than that are ignored.
    /// At most 50 colliders are read into the buffer.
    /// </summary>
    void CheckForTarget()
    {
        targetShape = null;
        targetEnemy = null;
        float minShape = referencesManager.gameController.huntDistance;
        float minEnemy = referencesManager.gameController.huntDistance;
        float distance;
        int count = Physics.OverlapBoxNonAlloc(
            referencesManager.thisTr.position, 
            Vector3.one * minEnemy, 
            hitColliders, 
            Quaternion.identity, 
            referencesManager.gameController.shapesLayer, 
            QueryTriggerInteraction.Collide);
        if (hitColliders == null || hitColliders.Length == 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            if (i >= hitColliders.Length)
            {
                continue;
            }
            if (hitColliders[i] == null)
            {
                continue;
            }
            // Enemies outrank shapes. Once an enemy is chosen, shapes are skipped and targetShape
            // is cleared, and a closer enemy replaces a farther one.
            if (targetEnemy == null && hitColliders[i].CompareTag("Shape"))
            {
                distance = Vector3.Distance(referencesManager.thisTr.position, hitColliders[i].transform.position);
                if (distance <= minShape)
                {
                    minShape = distance;
                    targetShape = hitColliders[i].transform;
                }
            }
            else if (hitColliders[i].CompareTag("Enemy"))
            {
                // Enemy colliders sit on a child, so the parent is the target transform, and the
                // tank's own collider is skipped by comparing that parent with this object.
                Transform tempTr = hitColliders[i].transform;
                tempTr = tempTr.parent;
                if (tempTr.gameObject != this.gameObject)
                {
                    distance = Vector3.Distance(referencesManager.thisTr.position, tempTr.position);
                    if (distance <= minEnemy)
                    {
                        minEnemy = distance;
                        targetShape = null;
                        targetEnemy = tempTr;
                    }
                }
            }
        }
        // The player is checked last and only while this tank is visible. If the player is no
        // farther than the best enemy, they win the tie.
        if (referencesManager.visibilityManager.isVisible == true && referencesManager.gameController.player.gameObject.activeInHierarchy == true)
        {
            distance = Vector3.Distance(referencesManager.thisTr.position, referencesManager.gameController.player.position);
            if (distance <= minEnemy)
            {
                minEnemy = distance;
                targetShape = null;
                targetEnemy = referencesManager.gameController.player;
            }
        }
    }

    /// <summary>
    /// This tests one horizontal side per axis and builds an inward direction. If moveDir has any
    /// component toward the wall (negative dot product), it is replaced outright. For example, near
    /// both the left and bottom walls, wallDir is (1,0,1), so a moveDir of (-1,0,0) becomes
    /// (1,0,1), which Move later normalizes. A zero moveDir gives a dot product of 0 and is left
    /// unchanged.
    /// </summary>
    void AvoidWall()
    {
        bool nearLeftWall = false;
        bool nearRightWall = false;
        bool nearBottomWall = false;
        bool nearTopWall = false;
        // Flags a side when within 5 units of a wall.
        if (referencesManager.thisTr.position.x <= -referencesManager.gameValues_Manager.ReturnLevelBounds().x + 5f) 
        {
            nearLeftWall = true;
        }
        else if (referencesManager.thisTr.position.x >= referencesManager.gameValues_Manager.ReturnLevelBounds().x - 5f)
        {
            nearRightWall = true;
        }

        if (referencesManager.thisTr.position.z <= -referencesManager.gameValues_Manager.ReturnLevelBounds().z + 5f)
        {
            nearBottomWall = true;
        }
        else if (referencesManager.thisTr.position.z >= referencesManager.gameValues_Manager.ReturnLevelBounds().z - 5f)
        {
            nearTopWall = true;
        }

        if (nearLeftWall == false &&
            nearRightWall == false &&
            nearBottomWall == false &&
            nearTopWall == false)
        {
            return;
        }
        Vector3 wallDir = Vector3.zero;
        if (nearLeftWall == true)
        {
            wallDir = Vector3.right;
        }
        else if (nearRightWall == true)
        {
            wallDir = Vector3.left;
        }
        if (nearBottomWall == true)
        {
            wallDir = wallDir + Vector3.forward;
        }
        else if (nearTopWall == true)
        {
            wallDir = wallDir + Vector3.back;
        }
        if (Vector3.Dot(wallDir.normalized, moveDir.normalized) < 0f)
        {
            moveDir = wallDir;
        }
    }

    /// <summary>
    /// This runs once per second while the tank has not yet played. It has a 5% chance to die.
    /// Otherwise it grants experience in tiers: 25% nothing (a zero-width range), 25% 0 to 50, 25%
    /// 50 to 500, 17.5% 500 to 1000 and 7.5% 1000 to 3000.
    /// </summary>
    void AutoFarm()
    {
        if (Time.time - lastTimeAutoFarm >= 1f)
        {
            lastTimeAutoFarm = Time.time;
            float rndValue = UnityEngine.Random.Range(0f, 1f);
            if (rndValue <= 0.05f)
            {
                Die();
            }
            else
            {
                rndValue = UnityEngine.Random.Range(0f, 1f);
                if (rndValue <= 0.25f)
                {
                    referencesManager.upgradeManager.EarnExp(UnityEngine.Random.Range(0f, 0f));
                }
                else if (rndValue <= 0.5f)
                {
                    referencesManager.upgradeManager.EarnExp(UnityEngine.Random.Range(0f, 50f));
                }
                else if (rndValue <= 0.75f)
                {
                    referencesManager.upgradeManager.EarnExp(UnityEngine.Random.Range(50f, 500f));
                }
                else if (rndValue <= 0.925f)
                {
                    referencesManager.upgradeManager.EarnExp(UnityEngine.Random.Range(500f, 1000f));
                }
                else if (rndValue <= 1f)
                {
                    referencesManager.upgradeManager.EarnExp(UnityEngine.Random.Range(1000f, 3000f));
                }
            }
        }
    }
    float lastTimeAutoFarm = -100f;
    #endregion /Help

    /// <summary>
    /// Replays the damage animation on the Mesh/BodyTop component found in Start from its
    /// beginning.
    /// </summary>
    public void DamageTween()
    {
        tweenDamage.DORestart();
    }
}
