/*
 * Drives the local player from the two virtual sticks. Update reads the stick states, aims and
 * fires, and rolls the mesh. FixedUpdate pushes the rigidbody, caps its speed and clamps it inside
 * the level bounds. Revive and InitializeValues grant a timed invulnerability, neverDie, that ends
 * after the delay or as soon as the player moves or shoots. In multiplayer, position and info go
 * to the server every frame, and a respawn message follows each revive or reinitialization.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerMovement : MonoBehaviour {

	[Header("References")]
	public AllReferencesManager referencesManager;

	[Header("Audio")]
	public AudioSource audioSource_fire;
	public AudioClip shoot1, shoot2;

	[Header("Debug")]
	public bool autoFire;

	private bool moving, shooting, wasShooting, shootSoundFlag;
	private Quaternion rot = Quaternion.identity;
	private Vector3 moveDir = Vector3.zero;
	private Vector3 joystickDir = Vector3.zero;
	private Vector3 positionVector, velocityVector;
	private DOTweenAnimation tweenDamage;

	/// <summary>
	/// A single cached 10-second wait is reused by every invulnerability period.
	/// </summary>
	private WaitForSeconds delay = new WaitForSeconds(10);
		
	void Start(){
		tweenDamage = transform.Find("Mesh").Find("BodyTop").GetComponent<DOTweenAnimation>();
		// The exp slider's maximum becomes the exp needed at the current level. LevelUp refreshes
		// it later.
		referencesManager.gameUi_Manager.game_Gui.expSlider.maxValue = (int)referencesManager.gameController.ExpPerLevel(referencesManager.upgradeManager.level);
	}

	void Update () {
		if(AllReferencesManager.isMulti){
			referencesManager.multiplayerController.SendPlayerUpdatePosition();
			referencesManager.multiplayerController.SendPlayerUpdateInfo();
		}

		moving = referencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.isDraging;
		shooting = referencesManager.gameUi_Manager.game_Gui.joystick.joystickShoot.isDraging;
		// Pressing F toggles the autoFire debug flag, which forces shooting every frame.
		if(Input.GetKeyDown(KeyCode.F)){
			autoFire = !autoFire;
		}
		if(autoFire){
			shooting = true;
		}

		if(moving){
			joystickDir = (Vector3)referencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.GetInputDirection();
			// The stick's 2D x/y becomes world x/z movement on the ground plane.
			moveDir.Set(joystickDir.x,0,joystickDir.y);
			// Moving ends invulnerability early. Shooting below does the same.
			if(referencesManager.statsManager.neverDie){
				StopNeverDie();
			}
		}
		if(shooting){
			// wasShooting makes StopShooting run once, on the first frame after the shoot stick is
			// released.
			wasShooting = true;
			// Only rotateTr is turned to the stick angle, so aiming is separate from the rolling
			// body.
			rot = Quaternion.Euler(new Vector3(0,referencesManager.gameUi_Manager.game_Gui.joystick.joystickShoot.GetInputAngles(),0));
			referencesManager.rotateTr.rotation = rot;
			Shoot();
			if(referencesManager.statsManager.neverDie){
				StopNeverDie();
			}
		}
		else if(wasShooting){
			wasShooting = false;
			StopShooting();
		}

		if(referencesManager.rotateType == RotateType.ROLLING){
			// The mesh rolls around the axis perpendicular to velocity in the ground plane, at
			// speed*360/(4π*scale.x) degrees per second. At speed 2π and scale 1, that is 180
			// degrees per second.
			referencesManager.rollingTr.Rotate(Vector3.Cross(Vector3.up,referencesManager.thisRb.velocity), referencesManager.thisRb.velocity.magnitude * 360/(4.0f * Mathf.PI * referencesManager.thisTr.localScale.x) * Time.deltaTime, Space.World);
		}
	}

	void FixedUpdate(){
		if(moving){
			// Force is applied every physics step while the stick is dragged, scaled by how far it
			// is pushed and by movementSpeed.
			referencesManager.thisRb.AddForce(moveDir.normalized * referencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.GetInputValue() *referencesManager.statsManager.movementSpeed);
		}
		if(referencesManager.thisRb.velocity.magnitude > referencesManager.statsManager.maxVelocity){
			// The velocity is rescaled to maxVelocity and keeps its direction: 12 units/s with a
			// maximum of 10 becomes 10 in the same direction.
			referencesManager.thisRb.velocity = referencesManager.thisRb.velocity.normalized * referencesManager.statsManager.maxVelocity;
		}
		// The level is the box ±bounds.x by ±bounds.z. Outside it, the position is clamped onto
		// the edge, and only the velocity on the crossed axis is zeroed, so the player can still
		// slide along the wall.
		if(referencesManager.thisRb.position.x < -referencesManager.gameValues_Manager.ReturnLevelBounds().x || referencesManager.thisRb.position.x > referencesManager.gameValues_Manager.ReturnLevelBounds().x ||
			referencesManager.thisRb.position.z < -referencesManager.gameValues_Manager.ReturnLevelBounds().z || referencesManager.thisRb.position.z > referencesManager.gameValues_Manager.ReturnLevelBounds().z){
			positionVector = referencesManager.thisRb.position;
			velocityVector = referencesManager.thisRb.velocity;
			if(positionVector.x < -referencesManager.gameValues_Manager.ReturnLevelBounds().x)
			{
				positionVector.x = -referencesManager.gameValues_Manager.ReturnLevelBounds().x;
				velocityVector.x = 0;
			}
			else if(positionVector.x > referencesManager.gameValues_Manager.ReturnLevelBounds().x)
			{
				positionVector.x = referencesManager.gameValues_Manager.ReturnLevelBounds().x;
				velocityVector.x = 0;
			}
			if(positionVector.z < -referencesManager.gameValues_Manager.ReturnLevelBounds().z)
			{
				positionVector.z = -referencesManager.gameValues_Manager.ReturnLevelBounds().z;
				velocityVector.z = 0;
			}
			else if(positionVector.z > referencesManager.gameValues_Manager.ReturnLevelBounds().z)
			{
				positionVector.z = referencesManager.gameValues_Manager.ReturnLevelBounds().z;
				velocityVector.z = 0;
			}
			referencesManager.thisRb.position = positionVector;
			referencesManager.thisRb.velocity = velocityVector;
		}
	}

	public string displayName {
		get;
		set;
	}

	public void Shoot(){
		if(referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.NO_CANNONS){

		}
		else if(referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.NORMAL_CANNONS){
			// The firing sound plays only when shootManager reports a shot. It alternates between
			// two clips.
			if(referencesManager.shootManager.Shoot()){
				if(shootSoundFlag){
					audioSource_fire.clip = shoot1;
				}
				else{
					audioSource_fire.clip = shoot2;
				}
				shootSoundFlag = !shootSoundFlag;
				audioSource_fire.Play();
			}
		}
		else if(referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS){
			// Mob generation is started on every shooting frame and stopped through StopShooting
			// when the stick is released.
			referencesManager.mobGeneratingManager.StartShooting();
		}
	}

	public void StopShooting(){
		if(referencesManager.upgradeManager.currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS){
			referencesManager.mobGeneratingManager.StopShooting();
		}
	}

	public void Revive(){
		referencesManager.statsManager.neverDie = true;
		// The coroutine is started by name so that StopNeverDie can stop it by the same name.
		StartCoroutine("ResetNeverDie");
		referencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.Reset();
		referencesManager.gameUi_Manager.game_Gui.joystick.joystickShoot.Reset();

		referencesManager.statsManager.ResetHealth();
		referencesManager.statsManager.ResetDead();

		referencesManager.upgradeManager.Revive();
		if(AllReferencesManager.isMulti){
			SendInitToServer();
		}
	}

	public void InitializeValues(){
		referencesManager.statsManager.SetUpgradeLevels();

		referencesManager.statsManager.neverDie = true;
		StartCoroutine("ResetNeverDie");

		referencesManager.gameController.HittedMaxLevel(false);

		referencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.Reset();
		referencesManager.gameUi_Manager.game_Gui.joystick.joystickShoot.Reset();

		// The level is read before Reset clears it. The player then regains the total exp for
		// level (lvl-1)/2 using integer division, so level 9 restarts with the exp for level 4,
		// and level 1 with the exp for level 0.
		int lvl = referencesManager.upgradeManager.level;
		referencesManager.upgradeManager.Reset();
		referencesManager.statsManager.Reset();
		referencesManager.statsManager.ResetDead();
		referencesManager.upgradeManager.EarnExp(referencesManager.gameController.GetTotalExpForLevel((lvl-1)/2));
		// Refreshes the max-level flag, the slider and the level text for the restored level.
		LevelUp();
		if(AllReferencesManager.isMulti){
			SendInitToServer();
		}
	}

	private void StopNeverDie(){
		// The coroutine is stopped first, so its later StopProtection and flag reset cannot run
		// after this.
		StopCoroutine("ResetNeverDie");
		referencesManager.protection_Manager.StopProtection();
		referencesManager.statsManager.neverDie = false;
	}

	private IEnumerator ResetNeverDie(){
		// Protection starts at once and ends after the cached 10-second delay unless StopNeverDie
		// ends it sooner.
		referencesManager.protection_Manager.StartProtection();
		yield return delay;
		referencesManager.protection_Manager.StopProtection();
		referencesManager.statsManager.neverDie = false;
	}

	private void SendInitToServer(){
		// The base name stays empty when no base upgrade is set. The buff ID stays -1 when there
		// is no buff or the buff type is NONE.
		string baseName = string.Empty;
		if(referencesManager.upgradeManager.currentBaseUpgrade != null){
			baseName = referencesManager.upgradeManager.currentBaseUpgrade.name;
		}

		int buffID = -1;
		if(referencesManager.upgradeManager.currentBuff != null && referencesManager.upgradeManager.currentBuff.type != BuffType.NONE){
			buffID = referencesManager.upgradeManager.currentBuff.ID;
		}
		// Only the y rotation is sent, and exp is truncated to an int.
		referencesManager.multiplayerController.Send_Respawn(referencesManager.thisTr.position, referencesManager.thisTr.rotation.eulerAngles.y, (int)referencesManager.upgradeManager.exp, baseName, buffID);
	}

	public void Die(){
		referencesManager.mobGeneratingManager.Stop();
		GameOverUI();
		referencesManager.gameUi_Manager.Score = (int)referencesManager.upgradeManager.exp;
		referencesManager.gameUi_Manager.OpenRatePopUp(referencesManager.upgradeManager.level);
		referencesManager.particles_Manager.PlayLoseParticle(referencesManager.thisTr.position);
		referencesManager.audio_Manager.Lose();
		// Deactivating this object also stops its running coroutines, including ResetNeverDie.
		this.gameObject.SetActive(false);
	}

	private void GameOverUI(){
		if(!AllReferencesManager.isMulti){
			referencesManager.ui_Manager.GameOverBegin();
		}
		else{
			referencesManager.mpUi_Manager.GameOverBegin();
		}
	}

	public void SetExp(float exp){
		// The name label shows the formatted exp, for example "name (1.5k)" for 1500.
		referencesManager.gameUi_Manager.game_Gui.playerNameText.text = displayName + " (" + PrettyScore.BeautifyScore(exp) + ")";
	}

	public void LevelUp(){
		// Reaching level 50 raises the max-level flag. InitializeValues clears it before
		// rebuilding the level.
		if(referencesManager.upgradeManager.level == 50){
			referencesManager.gameController.HittedMaxLevel(true);
		}
		referencesManager.gameUi_Manager.game_Gui.expSlider.maxValue = (int)referencesManager.gameController.ExpPerLevel(referencesManager.upgradeManager.level);
		referencesManager.gameUi_Manager.game_Gui.levelText.text = "Level: " + referencesManager.upgradeManager.level;
	}

	public void DamageTween(){
		tweenDamage.DORestart();
	}
}
