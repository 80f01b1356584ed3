/*
 * Connects SmartFox room traffic with the local Unity scene. Receive_ methods apply incoming
 * events to remote players, which are tracked in NetworkUtils.PlayersInRoom by integer ID, and to
 * diamonds and shapes, which the managers keep in string-keyed dictionaries. Send_ methods pack
 * local actions into SFSObject extension requests for NetworkUtils.connectedRoom. Three throttled
 * wrappers at the end limit how often the frequent updates go out. A remote player must be
 * registered by Receive_AddEnemie before the other per-player Receive_ calls can find it; calls
 * for an unknown ID are logged to DebugCanvas.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// One instance handles every remote player, bullet, mob, diamond and shape message; its serialized
/// references must be assigned in the Inspector, because each handler dereferences them without
/// null checks.
/// </summary>
public class MultiplayerController : MonoBehaviour {

	[Header ("REFERENCES")]
	public Shapes_Manager shapesManager;
	public Audio_Manager audioManager;
	public GameUi_Manager gameUi_Manager;
	public Diamonds_Manager diamondsManager;
	public GameController gc;
	public MultiplayerBulletPoolManager multiplayerBulletPoolManager;
	public Particles_Manager particles_Manager;

	[Header ("PREFABS")]
	public GameObject enemy;
	/// <summary>
	/// Counts Receive_SpawnDiamond calls; this class only increments it and never resets it.
	/// counterS does the same for Receive_SpawnShape.
	/// </summary>
	public int counterD;
	public int counterS;


	/// <summary>
	/// Scales the value returned by the local player's TakeDamage into the exp sent with Send_Died;
	/// for example, 10 becomes 2.5 and the cast truncates it to 2.
	/// </summary>
	private float expMultiplier = 0.25f;
	/// <summary>
	/// Each lastTime starts at -100 so the first throttled call passes its interval check, because
	/// Time.time is never negative.
	/// </summary>
	private float lastTime_SendPlayerUpdatePosition = -100;
	private float timeBetween_SendPlayerUpdatePosition = 0.1f;
	private float lastTime_SendPlayerUpdateInfo = -100;
	private float timeBetween_SendPlayerUpdateInfo = 0.1f;
	private float lastTime_SendMobTargetUpdate = -100;
	/// <summary>
	/// The mob-target interval of 0.06 s is tighter than the 0.1 s used for player updates, so it
	/// allows up to about 16 sends per second.
	/// </summary>
	private float timeBetween_SendMobTargetUpdate = 0.06f;

	#region Receive
	/// <summary>
	/// A duplicate ID is only logged, so a repeated join message cannot create a second object for
	/// the same player. Upgrades are reset before the base upgrade and buff are applied, so
	/// leftovers from the prefab do not carry over.
	/// </summary>
	public void Receive_AddEnemie(int ID, string name, Vector3 position, Vector3 rotation, float healthPercent, int exp, bool isProtected, string upgradeName, int buffID, string bodyName, int stars){
		if (!NetworkUtils.PlayersInRoom.ContainsKey (ID)) {
			AllReferencesManager rm = Instantiate (enemy, position, Quaternion.identity).GetComponent<AllReferencesManager> ();

			rm.upgradeManager.Reset ();
			rm.rotateTr.rotation = Quaternion.Euler (rotation);
			rm.multiplayerEnemyMovement.NextUpdate (position, rotation, healthPercent, exp, isProtected);
			// An empty upgradeName and a buffID of -1 both mean "none" on the wire, and the
			// matching lookup is skipped.
			if (upgradeName != string.Empty) {
				rm.upgradeManager.SetBaseUpgrade (gc.GetUpgradeByName (upgradeName));
			}
			if (buffID != -1) {
				rm.upgradeManager.SetBuff (gc.GetBuffByID (buffID));
			}
			rm.multiplayerEnemyMovement.SetSelectedBody (bodyName);

			// The GameObject is named after its ID, which lets scene objects be matched back to
			// PlayersInRoom keys.
			rm.gameObject.name = ID + string.Empty;
			rm.multiplayerEnemyMovement.SetName (name);
			rm.multiplayerEnemyMovement.SetStars (stars);

			// The player must be registered before the health check below, because
			// Receive_EnemyDied looks the ID up in PlayersInRoom and would only log an error
			// otherwise.
			NetworkUtils.PlayersInRoom.Add (ID, new PlayerInfo (ID, name, rm));
			// A player who joins with 0 % health is already dead, so it is spawned and then put
			// straight into its death state.
			if (healthPercent == 0) {
				Receive_EnemyDied (ID);
			} 
		} else {
			DebugCanvas.Log ("Receive_AddEnemie: ID already exists! " + ID);
		}
	}

	public void Receive_UpdateEnemiePosition(int ID, Vector3 position, Vector3 rotation){
		if (NetworkUtils.PlayersInRoom.ContainsKey (ID)) {
			NetworkUtils.PlayersInRoom [ID].referencesManager.multiplayerEnemyMovement.NextUpdate_Position (position, rotation);
		} else {
			DebugCanvas.Log ("Receive_UpdateEnemiePosition: ID does not exist! " + ID);
		}
	}

	public void Receive_UpdateEnemieInfo(int ID, float healthPercent, int exp, bool isProtected){
		if (NetworkUtils.PlayersInRoom.ContainsKey (ID)) {
			NetworkUtils.PlayersInRoom [ID].referencesManager.multiplayerEnemyMovement.NextUpdate_Info (healthPercent, exp, isProtected);
		} else {
			DebugCanvas.Log ("Receive_UpdateEnemieInfo: ID does not exist!" + ID);
		}
	}

	/// <summary>
	/// Steps run in order: pooled bullets owned by the ID are reset, the lose sound plays only if
	/// the player is visible, the particle is placed at the current position, and then the object
	/// is destroyed and the dictionary entry removed.
	/// </summary>
	public void Receive_RemoveEnemie(int ID){
		if (NetworkUtils.PlayersInRoom.ContainsKey (ID)) {
			multiplayerBulletPoolManager.ResetWithID (ID);
			AllReferencesManager rm = NetworkUtils.PlayersInRoom [ID].referencesManager;
			if(rm.visibilityManager.isVisible){
				audioManager.Lose ();
			}
			rm.protection_Manager.DestroyProtectionText ();
			particles_Manager.PlayLoseParticle (rm.thisTr.position);
			Destroy (rm.gameObject);
			NetworkUtils.PlayersInRoom.Remove (ID);
		} else {
			DebugCanvas.Log ("Receive_RemoveEnemie: ID does not exist! " + ID);
		}
	}

	public void Receive_EnemyDied(int deadID){
		if (NetworkUtils.PlayersInRoom.ContainsKey (deadID)) {
			AllReferencesManager rm = NetworkUtils.PlayersInRoom [deadID].referencesManager;
			rm.multiplayerEnemyMovement.Die ();
		} else {
			DebugCanvas.Log ("Receive_EnemyDied: ID does not exist! " + deadID);
		}
	}

	/// <summary>
	/// Respawn messages about the local player are ignored, because the local respawn is handled
	/// outside this method. Reactivating the object undoes the deactivation left after death. The
	/// upgrade reset comes before the optional base upgrade and buff, so a respawned player keeps
	/// only what the message lists.
	/// </summary>
	public void Receive_EnemyRespawn(int enemyID, Vector3 position, Vector3 rotation, int exp, string upgradeName, int buffID){
		if (enemyID != NetworkUtils.localPlayerID) {
			if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
				AllReferencesManager rm = NetworkUtils.PlayersInRoom [enemyID].referencesManager;
				rm.gameObject.SetActive(true);
				rm.upgradeManager.Reset ();
				rm.thisTr.position = position;
				rm.rotateTr.rotation = Quaternion.Euler (rotation);

				if (upgradeName != string.Empty) {
					rm.upgradeManager.SetBaseUpgrade (gc.GetUpgradeByName (upgradeName));
				}
				if (buffID != -1) {
					rm.upgradeManager.SetBuff (gc.GetBuffByID (buffID));
				}

			} else {
				DebugCanvas.Log ("Receive_EnemyRespawn: ID does not exist! " + enemyID);
			}
		}
	}

	/// <summary>
	/// An unknown owner is only logged, and the bullet is still taken from the pool and started.
	/// The cannon animation plays only when the owner's object is active in the hierarchy, which is
	/// not the case while it is dead.
	/// </summary>
	public void Receive_SpawnBullet(int ownerID, int bulletID, Vector3 position, Quaternion rotation, float speed, Vector3 scale){
		if (NetworkUtils.PlayersInRoom.ContainsKey (ownerID)) {
			if (NetworkUtils.PlayersInRoom [ownerID].referencesManager.gameObject.activeInHierarchy) {
				NetworkUtils.PlayersInRoom [ownerID].referencesManager.shootManager.CanonsAnim ();
			}
		} else {
			DebugCanvas.Log ("Receive_SpawnBullet: ID does not exist! " + ownerID);
		}

		BulletInfo bullet = multiplayerBulletPoolManager.Trigger (position, rotation, scale, bulletID);
		bullet.bulletMovement_Multiplayer.Begin (speed);
	}

	public void Receive_DisableBullet(int bulletID){
		// Bullet IDs travel as ints, but GameController keys bullets by string, so the ID is
		// converted with string concatenation.
		gc.DisableBullet (bulletID+string.Empty);
	}

	public void Receive_EnemySpawnMob(int enemyID, int mobID, int mobType, Vector3 startPositionRange){
		if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
			NetworkUtils.PlayersInRoom [enemyID].referencesManager.mobGeneratingManager_Multiplayer.SpawnMob (mobID, mobType, startPositionRange);
		} else {
			DebugCanvas.Log ("Receive_EnemySpawnMob: ID does not exist! " + enemyID);
		}
	}

	public void Receive_EnemyUpdateMobTarget(int enemyID, Vector3 localPosition, float speed){
		if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
			NetworkUtils.PlayersInRoom [enemyID].referencesManager.mobGeneratingManager_Multiplayer.UpdateTarget (localPosition, speed);
		} else {
			DebugCanvas.Log ("Receive_EnemyUpdateMobTarget: ID does not exist! " + enemyID);
		}
	}

	public void Receive_EnemyStopShootingMobs(int enemyID){
		if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
			NetworkUtils.PlayersInRoom [enemyID].referencesManager.mobGeneratingManager_Multiplayer.StopShooting ();
		} else {
			DebugCanvas.Log ("Receive_EnemyStopShootingMobs: ID does not exist! " + enemyID);
		}
	}

	/// <summary>
	/// Only the receiving client applies real damage. For the local player, the return value of
	/// TakeDamage (called with 3 as its third argument) is scaled by expMultiplier. A nonzero
	/// result counts as a kill: the killer is credited through Send_Died and then the player dies.
	/// For example, a return of 3 scales to 0.75, truncates to 0, and nothing is sent. For any
	/// other receiver, only the hit tween plays.
	/// </summary>
	public void Receive_ReceiveDamage(int senderID, int receiverID, float damage, Vector3 pushDir){
		if (NetworkUtils.localPlayerID == receiverID) {
			int exp = (int)(gc.playerReferencesManager.statsManager.TakeDamage (damage, pushDir, 3)*expMultiplier);
			if (exp > 0) {
				Send_Died (senderID, exp);
				gc.playerReferencesManager.playerMovement.Die ();
			}
		} else {
			if (NetworkUtils.PlayersInRoom.ContainsKey (receiverID)) {
				NetworkUtils.PlayersInRoom [receiverID].referencesManager.multiplayerEnemyMovement.DamageTween ();
			} else {
				DebugCanvas.Log ("Receive_ReceiveDamage: ID does not exist! " + receiverID);
			}
		}
	}

	public void Receive_EnemyUpgrade(int enemyID, string upgradeName){
		// An empty name means no upgrade, so the message is dropped before the player lookup.
		if (upgradeName == string.Empty) {
			return;
		}
		if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
			NetworkUtils.PlayersInRoom [enemyID].referencesManager.upgradeManager.SetBaseUpgrade (gc.GetUpgradeByName (upgradeName));
		} else {
			DebugCanvas.Log ("Receive_EnemyUpgrade: ID does not exist! " + enemyID);
		}
	}

	public void Receive_EnemyBuff(int enemyID, int buffID){
		// -1 means no buff, which matches the convention used in Receive_AddEnemie and
		// Receive_EnemyRespawn.
		if (buffID == -1) {
			return;
		}
		if (NetworkUtils.PlayersInRoom.ContainsKey (enemyID)) {
			NetworkUtils.PlayersInRoom [enemyID].referencesManager.upgradeManager.SetBuff (gc.GetBuffByID (buffID));
		} else {
			DebugCanvas.Log ("Receive_EnemyBuff: ID does not exist! " + enemyID);
		}
	}

	public void Receive_Exp(int exp){
		gc.playerReferencesManager.upgradeManager.EarnExp (exp);
	}

	/// <summary>
	/// Wraps the server coordinates into a ServerDiamond and hands it to Diamonds_Manager. No
	/// existence check is made here, so duplicate IDs are left to MPInitDiamonds.
	/// </summary>
	public void Receive_SpawnDiamond(int diamondID, float xPos, float zPos) {
		counterD++;
		Positions pos = new Positions ();
		pos.xPos = xPos;
		pos.zPos = zPos;

		ServerDiamond serverDiamond = new ServerDiamond ();
		serverDiamond.ID = diamondID;
		serverDiamond.positionValues = pos;
		diamondsManager.MPInitDiamonds (serverDiamond);
	}

	/// <summary>
	/// MPDiamondsLogic is keyed by the string form of the ID. The new ServerDiamond is stored
	/// before SetPosition runs, so the object moves using the values from this message.
	/// </summary>
	public void Receive_ChangeDiamond(int diamondID, float xPos, float zPos) {
		if (diamondsManager.MPDiamondsLogic.ContainsKey (diamondID + string.Empty)) {
			Positions pos = new Positions ();
			pos.xPos = xPos;
			pos.zPos = zPos;

			ServerDiamond serverDiamond = new ServerDiamond ();
			serverDiamond.ID = diamondID;
			serverDiamond.positionValues = pos;
			diamondsManager.MPDiamondsLogic [diamondID + string.Empty].serverDiamond = serverDiamond;
			diamondsManager.MPDiamondsLogic [diamondID + string.Empty].SetPosition ();
		} else {
			DebugCanvas.Log ("Receive_ChangeDiamond: ID does not exist! " + diamondID);
		}
	}

	public void Receive_Diamond() {
		gameUi_Manager.Consumables++;
	}

	public void Receive_SpawnShape(int shapeID, int shapeType, float xPos, float zPos) {
		counterS++;
		Positions pos = new Positions ();
		pos.xPos = xPos;
		pos.zPos = zPos;

		ServerShape serverShape = new ServerShape ();
		serverShape.ID = shapeID;
		serverShape.positionValues = pos;
		// Only 0, 1 and 2 are mapped to Cube, Pyramid and IcoSphere. Any other value leaves
		// shapeType as the ServerShape constructor set it, and the shape is still spawned.
		switch (shapeType) {
		case 0:
			serverShape.shapeType = Shapes.Cube;
			break;
		case 1:
			serverShape.shapeType = Shapes.Pyramid;
			break;
		case 2:
			serverShape.shapeType = Shapes.IcoSphere;
			break;
		}
		shapesManager.MPInitSpawnShapes (serverShape);
	}

	public void Receive_ChangeShape(int shapeID, float xPos, float zPos) {
		if (shapesManager.MPShapesTakeDamage.ContainsKey (shapeID + string.Empty)) {
			Positions pos = new Positions ();
			pos.xPos = xPos;
			pos.zPos = zPos;

			ServerShape serverShape = new ServerShape ();
			serverShape.ID = shapeID;
			serverShape.positionValues = pos;
			shapesManager.MPShapesTakeDamage [shapeID + string.Empty].serverShape = serverShape;
			shapesManager.MPShapesTakeDamage [shapeID + string.Empty].SetPosition ();
		} else {
			DebugCanvas.Log ("Receive_ChangeShape: ID does not exist! " + shapeID);
		}
	}

	public void Receive_ChangeShapeHealth(int shapeID, float healthPercent){
		if (shapesManager.MPShapesTakeDamage.ContainsKey (shapeID + string.Empty)) {
			// The new health percent is stored before TakeDamage is called, so the damage response
			// runs with this message's value.
			shapesManager.MPShapesTakeDamage [shapeID + string.Empty].SetPercentHealth (healthPercent);
			shapesManager.MPShapesTakeDamage [shapeID + string.Empty].TakeDamage ();
		} else {
			DebugCanvas.Log ("Receive_ChangeShapeHealth: ID does not exist! " + shapeID);
		}
	}
	#endregion

	#region Send
	/// <summary>
	/// Only the x and z coordinates and the Y rotation are sent; the server is sent no height. When
	/// the connection is down, this method and every other Send_ method silently drop the message.
	/// </summary>
	public void Send_UserJoined(string name, Vector3 position, float yRot, int exp, string upgradeName, int buffID, string bodyName, int stars){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();
			obj.PutUtfString ("NAME", name);
			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("ROTY", yRot);
			obj.PutInt ("EXP", exp);
			obj.PutUtfString ("UPGRADE.NAME", upgradeName);
			obj.PutInt ("BUFF.ID", buffID);
			obj.PutUtfString ("BODY.NAME", bodyName);
			obj.PutInt ("STARS", stars);
			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.JOINED", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_UpdatePlayerPosition(Vector3 position, float yRot){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("ROTY", yRot);

			// The fourth argument true asks SmartFox to send over UDP, so a position update may be
			// lost or arrive out of order. Info updates and one-off events use the default TCP
			// path.
			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.UPDATE_PLAYER_POSITION", obj, NetworkUtils.connectedRoom, true));
		}
	}

	public void Send_UpdatePlayerInfo(float healthPercent, int exp, bool isProtected){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutFloat ("HEALTH.PERCENT", healthPercent);
			obj.PutInt ("EXP", exp);
			obj.PutBool ("IS.PROTECTED", isProtected);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.UPDATE_PLAYER_INFO", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// killerID is sent as ENEMY.ID and exp carries the already scaled value from
	/// Receive_ReceiveDamage.
	/// </summary>
	public void Send_Died(int killerID, int exp){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("ENEMY.ID", killerID);
			obj.PutInt ("EXP", exp);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.DIED", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// Only the Y rotation is sent. On the receiving side, Receive_SpawnBullet takes a full
	/// Quaternion and a Vector3 scale, so the two sides exchange different shapes of data.
	/// </summary>
	public void Send_SpawnBullet(int bulletID, Vector3 position, float yRot, float speed, float scale, float penetration){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("BULLET.ID", bulletID);
			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("ROTY", yRot);
			obj.PutFloat ("SPEED", speed);
			obj.PutFloat ("SCALE", scale);
			obj.PutFloat ("PENETRATION", penetration);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.SPAWN_BULLET", obj, NetworkUtils.connectedRoom));
		}	
	}

	public void Send_DisableBullet(int bulletID){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("BULLET.ID", bulletID);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.DISABLE_BULLET", obj, NetworkUtils.connectedRoom));
		}	
	}

	/// <summary>
	/// The two bullet IDs go under separate keys, BULLET.ID and BULLET.B.ID, and their order is
	/// kept as given.
	/// </summary>
	public void Send_BulletHitBullet(int bulletA, int bulletB){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("BULLET.ID", bulletA);
			obj.PutInt ("BULLET.B.ID", bulletB);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.BULLET_HIT_BULLET", obj, NetworkUtils.connectedRoom));
		}	
	}

	public void Send_Respawn(Vector3 position, float yRot, int exp, string upgradeName, int buffID){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("ROTY", yRot);
			obj.PutInt ("EXP", exp);
			obj.PutUtfString ("UPGRADE.NAME", upgradeName);
			obj.PutInt ("BUFF.ID", buffID);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.RESPAWN", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_SpawnMob(int mobID, int mobType, Vector3 position, float penetration){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("MOB.ID", mobID);
			obj.PutInt ("MOB.TYPE", mobType);
			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("PENETRATION", penetration);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.SPAWN_MOB", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_UpdateMobTarget(Vector3 position, float speed){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutFloat ("POSX", position.x);
			obj.PutFloat ("POSZ", position.z);
			obj.PutFloat ("SPEED", speed);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.UPDATE_MOB_TARGET", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// Carries no data; the command name alone tells the server to stop this player's mob shooting.
	/// </summary>
	public void Send_StopShootingMobs(){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.STOP_SHOOTING_MOBS", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// Collision damage is sent with only the x and z of the push direction; Send_Damage adds the
	/// bullet ID for hits made by projectiles.
	/// </summary>
	public void Send_CrashEnemy(int enemyID, float damage, Vector3 dir){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("ENEMY.ID", enemyID);
			obj.PutFloat ("DAMAGE", damage);
			obj.PutFloat ("DIR.X", dir.x);
			obj.PutFloat ("DIR.Z", dir.z);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.CRASH_ENEMY", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_Damage(int enemyID, float damage, int bulletID, Vector3 dir){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("ENEMY.ID", enemyID);
			obj.PutFloat ("DAMAGE", damage);
			obj.PutInt ("BULLET.ID", bulletID);
			obj.PutFloat ("DIR.X", dir.x);
			obj.PutFloat ("DIR.Z", dir.z);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.SHOOT_ENEMY", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_Upgrade(string upgradeName){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutUtfString ("UPGRADE.NAME", upgradeName);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.UPGRADE", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_Buff(int buffID){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("BUFF.ID", buffID);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.BUFF", obj, NetworkUtils.connectedRoom));
		}
	}

	public void Send_HitDiamond(int diamondID){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("DIAMOND.ID", diamondID);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.HIT_DIAMOND", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// Sends the local hit with its damage and bullet ID. This class changes shape health only
	/// through Receive_ChangeShapeHealth.
	/// </summary>
	public void Send_HitShape(int shapeID, float damage, int bulletID){
		if (NetworkUtils.IsConnected ()) {
			ISFSObject obj = new SFSObject ();

			obj.PutInt ("SHAPE.ID", shapeID);
			obj.PutFloat ("DAMAGE", damage);
			obj.PutInt ("BULLET.ID", bulletID);

			NetworkUtils.connection.Send (new ExtensionRequest ("CLIENT.HIT_SHAPE", obj, NetworkUtils.connectedRoom));
		}
	}

	/// <summary>
	/// Sends only when at least 0.1 s has passed since the last send. For example, calls at 0.00,
	/// 0.05 and 0.12 send at 0.00 and 0.12. Position comes from thisTr and the Y rotation from
	/// rotateTr, matching how Receive_AddEnemie applies them to remote objects.
	/// </summary>
	public void SendPlayerUpdatePosition(){
		if (Time.time - lastTime_SendPlayerUpdatePosition >= timeBetween_SendPlayerUpdatePosition) {
			lastTime_SendPlayerUpdatePosition = Time.time;
			Send_UpdatePlayerPosition (gc.playerReferencesManager.thisTr.position, gc.playerReferencesManager.rotateTr.rotation.eulerAngles.y);
		}
	}

	public void SendPlayerUpdateInfo(){
		if (Time.time - lastTime_SendPlayerUpdateInfo >= timeBetween_SendPlayerUpdateInfo) {
			lastTime_SendPlayerUpdateInfo = Time.time;
			// The exp value is truncated to int, and neverDie is sent as the IS.PROTECTED flag
			// that remote clients receive as isProtected.
			Send_UpdatePlayerInfo (gc.playerReferencesManager.statsManager.healthPercent, (int)gc.playerReferencesManager.upgradeManager.exp, gc.playerReferencesManager.statsManager.neverDie);
		}
	}

	/// <summary>
	/// The same throttle pattern with a 0.06 s interval. Positions requested in between are dropped
	/// rather than queued, so only the latest target after each gap is sent.
	/// </summary>
	public void SendMobTargetUpdate(Vector3 position, float speed){
		if (Time.time - lastTime_SendMobTargetUpdate >= timeBetween_SendMobTargetUpdate) {
			lastTime_SendMobTargetUpdate = Time.time;
			Send_UpdateMobTarget (position, speed);
		}
	}
	#endregion
}
