/*
 * Central scene controller. It holds upgrade and buff definitions and registers bullets and mobs
 * by key so they can later be disabled. It also hands out bullet IDs, turns the saved difficulty
 * into AI tuning values, and computes experience per level from a banded table. Awake loads the
 * difficulty and hides the player. Start then launches coroutines that run once a second: in
 * single-player, one toggles which AI enemies may act and another fills a ten-row leaderboard; in
 * multiplayer, only the leaderboard runs, over networked players. BulletInfo caches one bullet's
 * components and stamps its ID onto BulletLogic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using TMPro;

/// <summary>
/// Serializable so buff entries can be edited in the buffs array; ID is the value GetBuffByID
/// matches.
/// </summary>
[Serializable]
public class BuffInfo{
	public int ID;
	public string title;
	public Sprite sprite;
	public BuffType type;

	[Header("STATS")]
	public float maxHealth;
	public float healthRegen;
	public float bodyDamange;
	public float bulletSpeed;
	public float bulletDamage;
	public float reload;
	public float movementSpeed;
	public float penetration;
}

/// <summary>
/// A bullet counts as multiplayer only when it carries a BulletMovement_Multiplayer; otherwise the
/// flag stays false.
/// </summary>
public class BulletInfo{

	public bool isMultiplayerBullet;

	public GameObject gameObject;
	public Transform transform;
	public BulletLogic bulletLogic;
	public BulletMovement bulletMovement;
	public BulletMovement_Singleplayer bulletMovement_Singleplayer;
	public BulletMovement_Multiplayer bulletMovement_Multiplayer;

	public int ID = -1;

	public BulletInfo(GameObject go, int ID){//where ID = bulletLogic.ID

		this.ID = ID;

		gameObject = go;
		transform = gameObject.GetComponent<Transform> ();
		bulletLogic = gameObject.GetComponent<BulletLogic> ();
		bulletMovement = gameObject.GetComponent<BulletMovement> ();
		bulletMovement_Singleplayer = gameObject.GetComponent<BulletMovement_Singleplayer> ();
		bulletMovement_Multiplayer = gameObject.GetComponent<BulletMovement_Multiplayer> ();

		// Keeps BulletLogic's ID in step with this record; objects without BulletLogic keep the ID
		// only here.
		if(bulletLogic != null){
			bulletLogic.ID = ID;
		}

		if(bulletMovement_Multiplayer != null){
			isMultiplayerBullet = true;
		}

	}

}

public class GameController : MonoBehaviour {

	/// <summary>
	/// Separate from bullet_mob_counter; it starts at 0, so GetNextMultiplayerBulletID first
	/// returns 1.
	/// </summary>
	private int bullet_mob_counter_multi;

	/// <summary>
	/// One band of the experience curve: level is the band's last level and exp is the cumulative
	/// experience at that level.
	/// </summary>
	public class CustomLevel{
		public int level;
		public float exp;
		public CustomLevel(int level, float exp){
			this.level = level;
			this.exp = exp;
		}
	}

	/// <summary>
	/// bulletsAndMobsInRoom mirrors the GameObjects of both other maps, so DisableBullet can
	/// deactivate either kind through one key.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, BulletInfo> bulletsInRoom = new Dictionary<string, BulletInfo>();
	[HideInInspector]
	public Dictionary<string, MobInfo> mobsInRoom = new Dictionary<string, MobInfo>();
	[HideInInspector]
	public Dictionary<string, GameObject> bulletsAndMobsInRoom = new Dictionary<string, GameObject>();

	public BaseUpgrade[] baseUpgrades;
	public BuffInfo[] buffs;

	private AIEnemies_Manager aiEnemies_Manager;

	/// <summary>
	/// Starts at 99 so the first ID handed out is 100.
	/// </summary>
	private int bullet_mob_counter = 99;

	/// <summary>
	/// currentDifficulty drives AI tuning, while currentDifficultyUI starts equal but changes only
	/// through SetDifficultyUI.
	/// </summary>
	private string currentDifficulty;
	private string currentDifficultyUI;

	[Header("UI")]
	public TextMeshProUGUI[] playersTexts;

	[Header("VALUES")]
	public float shootY;
	public float huntDistance;
	public float shapeDistance;
	public LayerMask shapesLayer;
	[Header("Player Values")]
	public Transform player;
	public AllReferencesManager playerReferencesManager;

	[HideInInspector]
	public Transform[] Enemies;
	[HideInInspector]
	public float hittedMaxLevelTime;

	/// <summary>
	/// Must stay in ascending level order, because ExpPerLevel takes the first band whose level is
	/// at least the requested one.
	/// </summary>
	private CustomLevel[] customLevels = new CustomLevel[]{
		new CustomLevel(8+1, 250),
		new CustomLevel(18+1, 1500),
		new CustomLevel(28+1, 5000),
		new CustomLevel(38+1, 10000),
		new CustomLevel(48+1, 20000),
		new CustomLevel(58+1, 35000),
		new CustomLevel(68+1, 60000)
	};

	[HideInInspector]
	public int maxUpgradeStats = 5;

	/// <summary>
	/// Lock target used only in GetNextBulletID.
	/// </summary>
	private UnityEngine.Object lockOBJ = new UnityEngine.Object ();
	private WaitForSeconds waitOneSecond = new WaitForSeconds (1f);
	/// <summary>
	/// RefreshAI limits: within minDistance an enemy always acts, within maxDistance up to maxAI
	/// act, and at least minAI of the nearest act.
	/// </summary>
	private float minDistance = 30;
	private float maxDistance = 50;
	private int maxAI = 5;
	private int minAI = 0;
	private Vector3 targetPos = Vector3.zero;

	[HideInInspector]
	public BaseUpgrade tutorialUpgrade;

	private void Awake () {
		currentDifficulty = PlayerPrefs_Saves.LoadDifficulty ();
		currentDifficultyUI = currentDifficulty;

		player.gameObject.SetActive (false);

		// Inspector arrays are already filled before Awake, so baseUpgrades can be searched here.
		tutorialUpgrade = GetFirstUpgrade ();
	}

	/// <summary>
	/// The single-player coroutines read aiEnemies_Manager, so the tag lookup must come before
	/// them.
	/// </summary>
	void Start () {
		if(!AllReferencesManager.isMulti){
			aiEnemies_Manager = GameObject.FindGameObjectWithTag ("AIEnemies_Manager").GetComponent<AIEnemies_Manager> ();
			StartCoroutine ("RefreshScores_AI");
			StartCoroutine ("RefreshAI");
		}
		else{
			StartCoroutine ("RefreshScores_Multi");
		}
	}

	/// <summary>
	/// A value of 0 means the max level is not currently reached.
	/// </summary>
	public void HittedMaxLevel(bool hitted){
		if(hitted){
			hittedMaxLevelTime = Time.time;
		}
		else{
			hittedMaxLevelTime = 0f;
		}
	}

	/// <summary>
	/// The increment and read happen together under the lock. Single-player returns the raw
	/// counter, so the first call returns 100.
	/// </summary>
	public int GetNextBulletID(){
		lock(lockOBJ){
			bullet_mob_counter++;
			if(!AllReferencesManager.isMulti){
				return bullet_mob_counter;
			}
			else{
				// A block of 1000 IDs per player, read back as ID / 1000 (see ResetWithID), e.g. player 3
				// and counter 100 give 3100; past 999 the counter wraps inside the player's own block.
				return NetworkUtils.localPlayerID * 1000 + bullet_mob_counter % 1000;
			}
		}
	}

	/// <summary>
	/// Uses pre-increment and no lock.
	/// </summary>
	public int GetNextMultiplayerBulletID(){
		return bullet_mob_counter_multi +=1;
	}

	/// <summary>
	/// A key already in bulletsInRoom is ignored without error.
	/// </summary>
	public void AddBullet(string key, BulletInfo value){
		if(!bulletsInRoom.ContainsKey(key)){
			bulletsInRoom.Add (key, value);
			lock(bulletsAndMobsInRoom){
				bulletsAndMobsInRoom.Add(key, value.gameObject);
			}
		}
	}

	/// <summary>
	/// Checks both maps, so a key already present in either one is not added again.
	/// </summary>
	public void AddMob(string key, MobInfo value){
		if(!mobsInRoom.ContainsKey(key)){
			mobsInRoom.Add (key, value);
			if(!bulletsAndMobsInRoom.ContainsKey(key)){
				lock(bulletsAndMobsInRoom){
					bulletsAndMobsInRoom.Add(key, value.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// The key may be a map key or a numeric bullet ID. An unknown non-numeric key makes int.Parse
	/// throw. Only bullets are searched by ID: for example, "3100" finds the bullet whose
	/// BulletInfo.ID is 3100 and uses its key.
	/// </summary>
	public void DisableBullet(string key){
		if(!bulletsAndMobsInRoom.ContainsKey(key)){
			//try to get it by its ID
			int ID = int.Parse(key);
			foreach (KeyValuePair<string, BulletInfo> entry in bulletsInRoom){
				if(entry.Value.ID == ID){
					key = entry.Key;
					break;
				}
			}
		}
		// Only deactivates the object; the entries stay in every dictionary.
		if(bulletsAndMobsInRoom.ContainsKey(key)){
			bulletsAndMobsInRoom[key].SetActive (false);
		}
		else{
			DebugCanvas.Log ("GameController DisableBullet does not contail key");
		}
	}

	public void SetDifficulty(string difficulty){
		currentDifficulty = difficulty;
	}

	/// <summary>
	/// Any unrecognised string keeps the default of 1, the same as INTERMEDIATE.
	/// </summary>
	public float GetDifficulty_StatsMultiplier(){
		float result = 1;
		if(currentDifficulty == Difficutly.BEGINNER){
			result = 0.75f;
		}
		else if(currentDifficulty == Difficutly.INTERMEDIATE){
			result = 1f;
		}
		else if(currentDifficulty == Difficutly.RANKED){
			result = 1.25f;
		}
		return result;
	}

	/// <summary>
	/// Yaw offset in degrees around Y: up to ±20 for beginner, ±10 for intermediate, none for
	/// ranked or unknown values.
	/// </summary>
	public Quaternion GetDifficulty_RandomLookDir(){
		Vector3 randomLookDir = Vector3.zero;
		if(currentDifficulty == Difficutly.BEGINNER){
			randomLookDir = new Vector3 (0, UnityEngine.Random.Range(-20f, 20f), 0);
		}
		else if(currentDifficulty == Difficutly.INTERMEDIATE){
			randomLookDir = new Vector3 (0, UnityEngine.Random.Range(-10f, 10f), 0);
		}
		else if(currentDifficulty == Difficutly.RANKED){
			randomLookDir = Vector3.zero;
		}
		return Quaternion.Euler (randomLookDir);
	}

	/// <summary>
	/// Bounds are inclusive. For example, intermediate at distance 15 fails the 6 and 12 checks and
	/// gets 0.6, while beginner at 12 gets 0.7.
	/// </summary>
	public float GetDifficulty_RunSpeedMultiplier(float distance){
		float result = 1;
		if(currentDifficulty == Difficutly.BEGINNER){
			if(distance <= 12f){
				result = 0.7f;
			}
			else{
				result = 0.5f;
			}
		}
		else if(currentDifficulty == Difficutly.INTERMEDIATE){
			if(distance <= 6){
				result = 0.8f;
			}
			else if(distance <= 12){
				result = 0.7f;
			}
			else if(distance <= 20){
				result = 0.6f;
			}
			else{
				result = 0.5f;
			}
		}
		else if(currentDifficulty == Difficutly.RANKED){
			return result = 1;
		}
		return result;
	}

	/// <summary>
	/// Integer Random.Range excludes its maximum, so intermediate gives 0–2 and ranked gives 0 to
	/// maxUpgradeStats−1 (0–4 by default).
	/// </summary>
	public int GetDifficulty_StatsUpgradeLevel(){
		int result = 0;
		if(currentDifficulty == Difficutly.INTERMEDIATE){
			result = UnityEngine.Random.Range (0, 3);
		}
		else if(currentDifficulty == Difficutly.RANKED){
			result = UnityEngine.Random.Range (0, maxUpgradeStats);
		}
		return result;
	}

	public string ReturnDifficulty(){
		return currentDifficulty;
	}

	public string ReturnDifficultyUI(){
		return currentDifficultyUI;
	}

	public void SetDifficultyUI(string difficultyUI){
		currentDifficultyUI = difficultyUI;
	}

	/// <summary>
	/// The root is the first upgrade whose parent is an empty string; a null parent does not count.
	/// With no root found, the first entry is returned.
	/// </summary>
	public BaseUpgrade GetFirstUpgrade(){
		for (int i = 0; i < baseUpgrades.Length; i++) {
			if(baseUpgrades[i].parent == string.Empty){
				return baseUpgrades[i];
			}
		}
		return baseUpgrades[0];
	}

	/// <summary>
	/// Children are upgrades whose parent equals bu's name, and one is picked uniformly.
	/// </summary>
	public BaseUpgrade GetRandomUpgrade(BaseUpgrade bu){

		List<BaseUpgrade> availableUpgrades = new List<BaseUpgrade>();
		string parent = bu.name;


		for (int i = 0; i < baseUpgrades.Length; i++)
		{
			if(baseUpgrades[i].parent == parent){
				availableUpgrades.Add (baseUpgrades[i]);
			}
		}

		// bu has no children, so it is the end of its branch.
		if(availableUpgrades.Count == 0){
			return null;
		}

		return availableUpgrades [UnityEngine.Random.Range (0, availableUpgrades.Count)];
	}

	/// <summary>
	/// The same child lookup as GetRandomUpgrade, without the random pick: a null input gives null,
	/// and no children gives an empty array.
	/// </summary>
	public BaseUpgrade[] GetAvailableUpgrades(BaseUpgrade bu){
		if(bu == null){
			return null;
		}
		List<BaseUpgrade> availableUpgrades = new List<BaseUpgrade>();
		string parent = bu.name;

		for (int i = 0; i < baseUpgrades.Length; i++)
		{
			if(baseUpgrades[i].parent == parent){
				availableUpgrades.Add (baseUpgrades[i]);
			}
		}
		return availableUpgrades.ToArray();
	}

	public BaseUpgrade GetUpgradeParent(BaseUpgrade bu){
		if(bu == null){
			return null;
		}

		string parent = bu.parent;
		// An empty parent still goes through the loop and returns null unless some upgrade's name
		// is empty.
		if(parent == null){
			return null;
		}

		for (int i = 0; i < baseUpgrades.Length; i++)
		{
			if(baseUpgrades[i].name == parent){
				return baseUpgrades[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Uses an exact, case-sensitive match and logs when nothing matches.
	/// </summary>
	public BaseUpgrade GetUpgradeByName(string name){
		
		for (int i = 0; i < baseUpgrades.Length; i++)
		{
			if(baseUpgrades[i].name.Equals(name)){
				return baseUpgrades[i];
			}
		}
		DebugCanvas.Log ("GetUpgradeByName IS NULL");
		return null;
	}

	public BuffInfo GetRandomBuff(){
		return buffs [UnityEngine.Random.Range (0, buffs.Length)];
	}

	public BuffInfo[] GetAvailableBuffs(){
		return buffs;
	}

	/// <summary>
	/// With duplicate IDs, the first match wins.
	/// </summary>
	public BuffInfo GetBuffByID(int ID){
		for (int i = 0; i < buffs.Length; i++)
		{
			if(buffs[i].ID == ID){
				return buffs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Within a band, experience per level grows linearly. Level 3 is in band (9, 250): step 250/45
	/// ≈ 5.56, result ≈ 16.7, and level 9 gives 50. Level 10 is in band (19, 1500): step 1250/55 ≈
	/// 22.7, result ≈ 22.7.
	/// </summary>
	public float ExpPerLevel(int level){

		CustomLevel currentCustomLevel = customLevels [0];

		int customLevelIndex = 0;

		for (int i = 0; i < customLevels.Length; i++)
		{
			// Levels above 69 match no band, so index 0 stays and level 70 gives 250/45·70 ≈
			// 388.9.
			if(level <= customLevels[i].level){
				customLevelIndex = i;
				currentCustomLevel = customLevels [i];
				break;
			}
		}

		float previousExp = 0;
		int previousLevel = 0;

		// The previous band's end is the base for this band, so per-level amounts restart at one
		// step.
		if(customLevelIndex > 0){
			previousExp = customLevels [customLevelIndex - 1].exp;
			previousLevel = customLevels [customLevelIndex - 1].level;
		}

		float totalExp = currentCustomLevel.exp - previousExp;
		int totalLevel = currentCustomLevel.level - previousLevel;
		float expPerLevelStep = GetExpPerLevelStep (totalLevel, totalExp);

		return expPerLevelStep * (level - previousLevel);
	}

	/// <summary>
	/// Divides by the triangular number n(n+1)/2, so step·1 + … + step·n adds up exactly to exp.
	/// </summary>
	private float GetExpPerLevelStep(int level, float exp){
		return exp / (((level / 2.0f) * (level + 1.0f)));
	}

	/// <summary>
	/// Sums ExpPerLevel for levels 0 through level−1. For example, level 10 sums 0..9 to 250, the
	/// first band's total.
	/// </summary>
	public float GetTotalExpForLevel(int level){
		float result = 0f;
		for (int i = 0; i < level; i++) {
			result += ExpPerLevel (i);
		}
		return result;
	}

	/// <summary>
	/// Every second, orders AI enemies by distance to the target and sets canPlay. With default
	/// limits and enemies at 10, 20, 35, 40, 45 and 48, the first five act and 48 does not, because
	/// the count has reached maxAI.
	/// </summary>
	private IEnumerator RefreshAI(){
		
		while(true){

			yield return waitOneSecond;

			// If the player is destroyed, the last known position is reused.
			if(player != null){
				targetPos = player.position;
			}

			var items = from pair in aiEnemies_Manager.EnemiesAI
				orderby Vector3.Distance (pair.Value.referencesManager.thisTr.position, targetPos)
				select pair;

			int counter = 0;
			foreach (KeyValuePair<string, AIMovement> entry in items)
			{
				AIMovement aiMovement = entry.Value;
				float dist = Vector3.Distance (aiMovement.referencesManager.thisTr.position, targetPos);
				// The counter also counts enemies admitted by minDistance, so they use up maxAI
				// slots.
				if(dist <= minDistance || ((dist <= maxDistance && counter < maxAI) || counter < minAI)){
					aiMovement.canPlay = true;
					counter++;
				}
				else{
					aiMovement.canPlay = false;
				}
			}

		}
	}

	/// <summary>
	/// Fills ten rows, so playersTexts needs at least ten entries. AI enemies are sorted by exp,
	/// highest first, and the player is inserted before the first AI it ties or beats. For example,
	/// a player at 500 with AIs at 800, 500 and 200 gives the order 800, player, 500, 200.
	/// </summary>
	private IEnumerator RefreshScores_AI(){

		while(true){

			yield return waitOneSecond;

			//sort by exp
			var items = from pair in aiEnemies_Manager.EnemiesAI
				orderby pair.Value.referencesManager.upgradeManager.exp descending
				select pair;

			//update text
			float playerScore = playerReferencesManager.upgradeManager.exp;
			int i = 0;
			bool playerAdded = false;

			foreach (KeyValuePair<string, AIMovement> entry in items)
			{
				AIMovement ai = entry.Value;
				if(playerScore >= ai.referencesManager.upgradeManager.exp){
					if(!playerAdded){
						playerAdded = true;
						playersTexts [i].text = String.Format ("{0}{1}{2}{3}", playerReferencesManager.playerMovement.displayName, " [", PrettyScore.BeautifyScore(playerScore), "]");
						i++;
						// Breaking here skips writing the current AI, because all ten rows are
						// full.
						if(i >= 10){
							break;
						}
					}
				}
				playersTexts [i].text = String.Format ("{0}{1}{2}{3}", ai.displayName, " [", PrettyScore.BeautifyScore(ai.referencesManager.upgradeManager.exp), "]");
				i++;
				if(i >= 10){
					break;
				}
			}

			// The player is below every AI, or there are no AIs, so the player goes last if a row
			// is free.
			if(!playerAdded && i < 10){
				playersTexts [i].text = String.Format ("{0}{1}{2}{3}", playerReferencesManager.playerMovement.displayName, " [", PrettyScore.BeautifyScore(playerScore), "]");
				i++;
			}

			// Clears leftover rows from the previous refresh.
			for (int k = i; k < 10; k++)
			{
				playersTexts [k].text = String.Empty;
			}


		}
	}

	/// <summary>
	/// Uses the same row-filling scheme as RefreshScores_AI, but over NetworkUtils.PlayersInRoom,
	/// and labels the local row with NetworkUtils.localPlayerName.
	/// </summary>
	private IEnumerator RefreshScores_Multi(){

		while(true){

			yield return waitOneSecond;

			//sort by exp
			var items = from pair in NetworkUtils.PlayersInRoom
				orderby pair.Value.referencesManager.upgradeManager.exp descending
				select pair;

			//update text
			float playerScore = playerReferencesManager.upgradeManager.exp;
			int i = 0;
			bool playerAdded = false;

			foreach (KeyValuePair<int, PlayerInfo> entry in items)
			{
				PlayerInfo playerInfo = entry.Value;

				if(!playerAdded && playerScore >= playerInfo.referencesManager.upgradeManager.exp){
					playerAdded = true;
					playersTexts [i].text = String.Format ("{0}{1}{2}{3}", NetworkUtils.localPlayerName, " [", PrettyScore.BeautifyScore(playerScore), "]");
					i++;
					if(i >= 10){
						break;
					}
				}
				playersTexts [i].text = String.Format ("{0}{1}{2}{3}", playerInfo.displayName, " [", PrettyScore.BeautifyScore(playerInfo.referencesManager.upgradeManager.exp), "]");
				i++;
				if(i >= 10){
					break;
				}
			}

			if(!playerAdded && i < 10){
				playersTexts [i].text = String.Format ("{0}{1}{2}{3}", NetworkUtils.localPlayerName, " [", PrettyScore.BeautifyScore(playerScore), "]");
				i++;
			}

			for (int k = i; k < 10; k++)
			{
				playersTexts [k].text = String.Empty;
			}

		}
	}

}

/// <summary>
/// The difficulty methods compare these with ==, which for C# strings compares values, so strings
/// loaded from saves match.
/// </summary>
public static class Difficutly{
	public static string BEGINNER = "BEGINNER";
	public static string INTERMEDIATE = "INTERMEDIATE";
	public static string RANKED = "RANKED";
}
