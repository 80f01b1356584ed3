using UnityEngine;

/// <summary>
/// Applies contact damage on trigger entry by the other object's tag; both sides take damage and
/// the killer gets the returned exp.
/// </summary>
public class TriggerDetection : MonoBehaviour 
{
	//Call all Stats from player 
	public AllReferencesManager localReferencesManager;

	//When a player colliders with a trigger zone, for example a shape or a enemy
	void OnTriggerEnter(Collider other)
	{
		//If the trigger is itself
		if(other.gameObject == this.gameObject)
		{
			// Guards against this object's own collider starting the logic.
			return;
		}

		//Check which tag is by comparing
		if(other.CompareTag("Shape"))
		{
			//Sound shape
			if(localReferencesManager.isPlayer)
			{
				localReferencesManager.audio_Manager.Impact();
			}
			//Set force direction to apply, substract the positions of both gameobjects
			Vector3 direction = localReferencesManager.thisTr.position - other.transform.position;
            direction.y = 0;

            // Offline the shape is damaged and pushed here; online the server handles the hit.
            if(!AllReferencesManager.isMulti)
            {
            	//Get the exp the shape gives after taking damage of your body Damage
            	float shapeExp = localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeTakeDamage.TakeDamage(localReferencesManager.statsManager.bodyDamange);

            	//If health gets to zero
            	if(shapeExp > 0)
            	{
            		//Add exp of the shape
            		localReferencesManager.upgradeManager.EarnExp(shapeExp);
	            	if(localReferencesManager.isPlayer)
	            	{
						localReferencesManager.audio_Manager.Shape();
					}
            	}

            	//The shape get some force after you had crashed it
            	localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeLogic.BoostSpeed(5f);
            	localReferencesManager.shapes_Manager.ShapesValues[other.name].shapeLogic.MoveAwayFromShape(-direction);
            }
            else
            {
            	//Multiplayer
            	localReferencesManager.multiplayerController.Send_HitShape(int.Parse(other.name), localReferencesManager.statsManager.bodyDamange, -1);
            }
            // Ramming a shape always costs 3 health and a 10 impulse; a positive return means this
            // combatant died from it.
            if(localReferencesManager.statsManager.TakeDamage(3f, direction, 10f) > 0)
            {
            	if(localReferencesManager.isPlayer)
            	{
            		if(AllReferencesManager.isMulti)
            		{
            			// Online death is reported before dying locally.
            			localReferencesManager.multiplayerController.Send_Died(-1, 0);
            		}
            		localReferencesManager.playerMovement.Die();
            	}
            	else if(localReferencesManager.isAI)
            	{
            		localReferencesManager.aiMovement.Die();
            	}
            }
		}
		else if(other.CompareTag("Enemy"))
		{
			//Sound enemy
			if(localReferencesManager.isPlayer)
			{
				localReferencesManager.audio_Manager.Impact();
			}
			//Set force direction to apply, substract the positions of both gameobjects
			Vector3 direction = localReferencesManager.thisTr.position - other.transform.position;
			direction.y = 0f;

			// The enemy's collider sits under a parent whose name keys EnemiesAI; the enemy is
			// pushed away along -direction.
			float enemyExp = localReferencesManager.aiEnemies_Manager.EnemiesAI[other.transform.parent.name].referencesManager.statsManager.TakeDamage(localReferencesManager.statsManager.bodyDamange, -direction, 10f);
			if(enemyExp > 0)
			{
				localReferencesManager.upgradeManager.EarnExp(enemyExp);
				localReferencesManager.aiEnemies_Manager.EnemiesAI[other.transform.parent.name].Die();
			}
		}
		else if(other.CompareTag("Player"))
		{
			//Set force direction to apply, substract the positions of both gameobjects
			Vector3 direction = localReferencesManager.thisTr.position - other.transform.position;
			direction.y = 0f;

			// The hit player is found through gameValues_Manager, not from the collider.
			float playerExp = localReferencesManager.gameValues_Manager.playerMovement.referencesManager.statsManager.TakeDamage(localReferencesManager.statsManager.bodyDamange, -direction, 10f);
			if(playerExp > 0)
			{
				localReferencesManager.upgradeManager.EarnExp(playerExp);
				localReferencesManager.gameValues_Manager.playerMovement.Die();
			}
		}
		else if(other.CompareTag("MultiplayerEnemie"))
		{
			//Sound enemy
			if(localReferencesManager.isPlayer)
			{
				localReferencesManager.audio_Manager.Impact();
			}
			//Set force direction to apply, substract the positions of both gameobjects
			Vector3 direction = localReferencesManager.thisTr.position - other.transform.position;
			direction.y = 0f;

			//Damage
			localReferencesManager.multiplayerController.Send_CrashEnemy(int.Parse(other.name), localReferencesManager.statsManager.bodyDamange, -direction);
			//Die not here
			//Die logic is called by response of server if he returns positive , where you get the amount of exp and respawn

		}
		else if(other.CompareTag("Diamond"))
		{
			//It is multiplayer Mode
			if(AllReferencesManager.isMulti)
			{
				// Offline, diamond contact does nothing here.
				localReferencesManager.multiplayerController.Send_HitDiamond(localReferencesManager.diamonds_Manager.MPDiamondsLogic[other.name].serverDiamond.ID);
			}

		}
	}
}
