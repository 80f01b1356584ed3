/*
 * Decides what a bullet does on trigger contact, choosing by the other collider's tag. In single
 * player, hits deal damage locally, award the owner experience and use up penetration. In
 * multiplayer, hits are sent to multiplayerController with this bullet's ID instead. Each time the
 * object is enabled, penetration is copied from the owner's stats and penetrationEaten starts at
 * 0. Every costed hit adds to it through CheckDisableBullet, and the bullet deactivates once the
 * total reaches penetration.
 */
using UnityEngine;

public class BulletLogic : MonoBehaviour
{
    public AllReferencesManager localReferencesManager;
    [HideInInspector]
    public float penetration;
    [HideInInspector]
    public int ID = -1;
    float penetrationEaten;
    float expMultiplier = 0.25f;
    float exp;
    Transform thisTr;
    AIMovement triggerAIM;

    void Awake()
    {
        thisTr = GetComponent<Transform>();
    }

    void OnEnable()
    {
        penetration = localReferencesManager.statsManager.penetration;
        penetrationEaten = 0f;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy") == true)
        {
            HandleEnemie(other);
        }
        else if (other.CompareTag("Player") == true)
        {
            HandlePlayer(other);
        }
        else if (other.CompareTag("Shape") == true)
        {
            HandleShape(other);
        }
        else if (other.CompareTag("Diamond") == true)
        {
            HandleDiamond(other);
        }
        else if (other.CompareTag("Bullet") == true)
        {
            HandleBullet(other);
        }
        else if (other.CompareTag("MobTriangle") == true || other.CompareTag("MobSquare") == true)
        {
            HandleMob(other);
        }
        else if (other.CompareTag("MultiplayerEnemie") == true)
        {
            HandleMultiplayerEnemie(other);
        }
        else if (other.CompareTag("MultiplayerBullet") == true)
        {
            HandleMultiplayerBullet(other);
        }
        else if (other.CompareTag("MultiplayerMob") == true)
        {
            HandleMultiplayerMob(other);
        }
    }

    void HandleEnemie(Collider other)
    {
        // The AI is found by its collider parent's name in EnemiesAI, and the owner's own tank is
        // ignored. A positive value from TakeDamage, scaled by 0.25, is treated as a kill: a
        // result of 400 gives 100 experience and the target's Die is called.
        triggerAIM = localReferencesManager.aiEnemies_Manager.EnemiesAI[other.transform.parent.name];
        if (triggerAIM != localReferencesManager.aiMovement)
        {
            exp = triggerAIM.referencesManager.statsManager.TakeDamage(localReferencesManager.statsManager.bulletDamage, other.transform.position - thisTr.position, 3f) * expMultiplier;
            if (exp > 0f)
            {
                localReferencesManager.upgradeManager.EarnExp(exp);
                triggerAIM.Die();
            }
            CheckDisableBullet(3f);
        }
    }

    void HandlePlayer(Collider other)
    {
        // Only bullets owned by an AI damage the player, following the same kill-and-experience
        // rule as enemies. Player-owned bullets pass through.
        if (localReferencesManager.isAI == true)
        {
            exp = localReferencesManager.gameController.playerReferencesManager.statsManager.TakeDamage(localReferencesManager.statsManager.bulletDamage, other.transform.position - thisTr.position, 3f) * expMultiplier;
            if (exp > 0f)
            {
                localReferencesManager.upgradeManager.EarnExp(exp);
                localReferencesManager.gameController.playerReferencesManager.playerMovement.Die();
            }
            CheckDisableBullet(3f);
        }
    }

    void HandleShape(Collider other)
    {
        // The shape's entry in ShapesValues is found by collider name, and it is pushed along the
        // flattened hit direction. The sound plays only for player-owned bullets. In multiplayer
        // only the hit is sent, and no penetration is spent locally.
        if (AllReferencesManager.isMulti == false)
        {
            Vector3 dirShape = other.transform.position - thisTr.position;
            dirShape.y = 0f;
            exp = localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeTakeDamage.TakeDamage(localReferencesManager.statsManager.bulletDamage);
            localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeLogic.BoostSpeed(5f);
            localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeLogic.MoveAwayFromShape(dirShape);
            if (exp > 0f)
            {
                localReferencesManager.upgradeManager.EarnExp(exp);
                if (localReferencesManager.isPlayer == true)
                {
                    localReferencesManager.audio_Manager.Shape();
                }
            }
            CheckDisableBullet(1.5f);
        }
        else
        {
            localReferencesManager.multiplayerController.Send_HitShape(localReferencesManager.shapes_Manager.MPShapesTakeDamage[other.name].serverShape.ID, localReferencesManager.statsManager.bulletDamage, ID);
        }
    }

    void HandleDiamond(Collider other)
    {
        // Only player-owned bullets collect diamonds, and collecting one does not use any
        // penetration.
        if (localReferencesManager.isPlayer == true)
        {
            if (AllReferencesManager.isMulti == false)
            {
                localReferencesManager.gameUi_Manager.Consumables++;
                localReferencesManager.particles_Manager.PlayDiamondParticle(other.transform.position);
                localReferencesManager.diamonds_Manager.SetDiamond(other.gameObject);
                localReferencesManager.audio_Manager.Consumable();
            }
            else
            {
                localReferencesManager.multiplayerController.Send_HitDiamond(localReferencesManager.diamonds_Manager.MPDiamondsLogic[other.name].serverDiamond.ID);
            }
        }
    }

    void HandleBullet(Collider other)
    {
        // A bullet from another owner costs this one the other bullet's penetration. Two bullets
        // with penetration 1 each spend 1 and both deactivate.
        if (localReferencesManager.gameController.bulletsInRoom[other.name].bulletLogic.localReferencesManager != localReferencesManager)
        {
            CheckDisableBullet(localReferencesManager.gameController.bulletsInRoom[other.name].bulletLogic.penetration);
        }
    }

    void HandleMob(Collider other)
    {
        // Mobs sharing this bullet's parent are ignored. For others, the cost is the penetration
        // stat of the mob's owner.
        if (other.transform.parent != thisTr.parent)
        {
            CheckDisableBullet(localReferencesManager.gameController.mobsInRoom[other.name].bulletLogic.localReferencesManager.statsManager.penetration);
        }
    }

    void HandleMultiplayerEnemie(Collider other)
    {
        Vector3 dir = other.transform.position - thisTr.position;
        dir.y = 0f;
        // The collider name must parse as an integer target id, because int.Parse throws
        // otherwise.
        localReferencesManager.multiplayerController.Send_Damage(int.Parse(other.name), localReferencesManager.statsManager.bulletDamage, ID, dir);
    }

    void HandleMultiplayerBullet(Collider other)
    {
        // -1 means the name was found in neither bullets nor mobs. In that case only an error is
        // logged and nothing is sent.
        int otherID = -1;
        if (localReferencesManager.gameController.bulletsInRoom.ContainsKey(other.name)) 
        {
            otherID = localReferencesManager.gameController.bulletsInRoom[other.name].ID;
        }
        else if (localReferencesManager.gameController.mobsInRoom.ContainsKey(other.name))
        {
            otherID = localReferencesManager.gameController.mobsInRoom[other.name].ID;
        }

        if (otherID == -1)
        {
            DebugCanvas.Log("ERROR ON BULLET TRIGGER");
            return;
        }
        localReferencesManager.multiplayerController.Send_BulletHitBullet(otherID, ID);
    }

    void HandleMultiplayerMob(Collider other)
    {
        int otherID = int.Parse(other.name);
        localReferencesManager.multiplayerController.Send_BulletHitBullet(otherID, ID);
    }

    /// <summary>
    /// For example, with penetration 4, two shape hits total 3 and the bullet survives, while a
    /// third brings the total to 4.5 and deactivates it. With penetration 1, the first shape hit
    /// deactivates it.
    /// </summary>
    void CheckDisableBullet(float penetrationCost)
    {
        penetrationEaten += penetrationCost;
        if (penetrationEaten >= penetration)
        {
            DisableBullet();
        }
    }

    void DisableBullet()
    {
        gameObject.SetActive(false);
    }
}
