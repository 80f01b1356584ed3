/*
 * Fires the current cannon's barrels for one body. Shoot enforces the fire interval, takes a
 * pooled bullet at each barrel, registers and announces it in multiplayer, and pushes the body's
 * rigidbody back. A new cannon is applied through SetCanons, whose coroutine sets isUpdating so
 * that Shoot refuses to fire during the swap. CanonsAnim replays the barrel recoil tweens at most
 * once every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ShootManager : MonoBehaviour
{
    [Header("VALUES")]
    public Ease ease;
    public AllReferencesManager localReferencesManager;

    #region PRIVATE
    int count;
    CannonInfo currentCanon;
    private bool isShooting = false;
    private bool isUpdating = false;
    /// <summary>
    /// Starting at -100 lets the first Shoot pass the interval check right from game start.
    /// </summary>
    private float lastShootTime = -100;
    /// <summary>
    /// Default only; Start replaces it with the game controller's value.
    /// </summary>
    private float shootY = 2f;
    private float timeBetween = .1f;
    private float lastTime = -100;
    #endregion
    private void Start()
    {
        shootY = localReferencesManager.gameController.shootY;
    }

    #region SHOOT
    public bool Shoot()
    {
        if (isUpdating) return false;
        // With an interval of 0.5, a shot at 10.0 blocks further shots until Time.time reaches
        // 10.5.
        if (Time.time - lastShootTime >= localReferencesManager.statsManager.timeBetweenShots)
        {
            isShooting = true;
            lastShootTime = Time.time;
            count = 0;
            for (int i = 0; i < currentCanon.barrels.Length; i++)
            {
                Vector3 pos = currentCanon.barrels[count].position;
                // Every bullet spawns at this one fixed height, whatever the barrel's own height.
                pos.y = shootY;
                BulletInfo bullet = localReferencesManager.bulletPoolManager.Trigger(pos, currentCanon.barrels[count].rotation, currentCanon.barrels[count].lossyScale, localReferencesManager);
                if(AllReferencesManager.isMulti)
                {
                    localReferencesManager.multiplayerController.Send_SpawnBullet(bullet.ID, pos, bullet.transform.rotation.eulerAngles.y, localReferencesManager.statsManager.bulletSpeed, bullet.transform.localScale.x, localReferencesManager.statsManager.penetration);
                    // A pooled bullet can come back with an ID already registered, in which case
                    // its entry is overwritten instead of being added again.
                    if (!localReferencesManager.gameController.bulletsInRoom.ContainsKey(bullet.ID + "")) 
                        localReferencesManager.gameController.AddBullet(bullet.ID + "", bullet);
                    else
                        localReferencesManager.gameController.bulletsInRoom[bullet.ID + ""] = bullet;
                }
                // Recoil pushes opposite each barrel's forward with shootForce divided by the
                // number of cannons; shootForce 10 with two cannons gives an impulse of 5 per
                // barrel.
                localReferencesManager.thisRb.AddForce(currentCanon.barrels[count].forward * -1f * (localReferencesManager.upgradeManager.currentBaseUpgrade.shootForce / currentCanon.canons.Length), ForceMode.Impulse);
                count++;
            }
            // The recoil animation plays only while the body is visible; the bullets and push
            // happen either way.
            if (localReferencesManager.visibilityManager.isVisible)
            CanonsAnim();
            isShooting = false;
            return true;
        }
        return false;
    }
    #endregion
    public void CanonsAnim()
    {
        if (Time.time - lastTime >= timeBetween)
        {
            lastTime = Time.time;
            for (int i = 0; i < currentCanon.barrels.Length; i++)
            {
                // The scale is reset before the restart so each tween begins from the rest scale.
                currentCanon.canons[i].localScale = currentCanon.canonScales[i];
                currentCanon.tweens[i].DORestart(false);
            }
        }
    }

    #region UPGRADE_SYSTEM
    public void SetCanons(CannonInfo cannonInfo)
    {
        // Coroutines cannot start on an inactive object, so in that case the cannon is left
        // unchanged.
        if (!gameObject.activeInHierarchy)
            return;
        // Stopping the previous swap first means only the most recently requested cannon is
        // applied.
        StopCoroutine("SetCanons_CR");
        StartCoroutine("SetCanons_CR", cannonInfo);
    }
    public IEnumerator SetCanons_CR(CannonInfo cannonInfo)
    {
        while (isShooting)
        {
            if (isUpdating) isUpdating = false;
            yield return null;
        }
        isUpdating = true;
        currentCanon = cannonInfo;
        isUpdating = false;
    }
    #endregion
}
