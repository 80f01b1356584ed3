using UnityEngine;
using System.Collections;

/// <summary>
/// Holds one combatant's base stats and upgrade levels; every public stat getter recomputes buff,
/// upgrade, penalty and difficulty on each read, so values follow buff and level changes without
/// being stored.
/// </summary>
public class StatsManager : MonoBehaviour 
{
	[Header("References")]
	public AllReferencesManager localReferencesManager;

	[Header("Enemies Health Bar")]
	public GameObject canvasEnemy;
	public Transform healthBarEnemy;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	//Improved Stats values
	[HideInInspector]
	public bool neverDie;
	[HideInInspector]
	public float penalty;
	private float _maxHealth;
    private float _healthRegen;
    private float _bodyDamange;
    private float _bulletSpeed;
    private float _bulletDamage;
    private float _reload;
    private float _movementSpeed;
    private float _penetration;
    private bool isDead;

	[Header("DEBUG")]
	public bool unbeatable;

	//Improved Stats Level
	private int maxHealthUpgradeLevel;
	private int damageUpgradeLevel;
	private int speedUpgradeLevel;
	private int bodyDamageUpgradeLevel;
	private int healUpgradeLevel;
	private int attackSpeedUpgradeLevel;
	private int bulletSpeedUpgradeLevel;
	private int penetrationUpgradeLevel;

    //Time Bullet is alive
   	public float bulletTime {get; set;}
   	/// <summary>
   	/// Used with drag only to derive maxVelocity: (movementSpeed + shootForce) / 1 / 2, so speed 10
   	/// and shootForce 4 give 7.
   	/// </summary>
   	private float mass = 1f;
    private float drag = 2f;
    public float maxVelocity {get; set;}

	//Difficulty AI
	private float easyPenalty = 0.75f;
	private int easyPenaltyEndLevel = 30;
	private float hardPenalty = -0.25f;
	private float hardPenaltyEndTime = 300f;//Seconds

    //Stars you get at the end of the game
    [HideInInspector]
    public int stars;

	//Actual buff you are affected
	private BuffInfo currentBuff;

	//Cache
	private WaitForSeconds waitHealthRegen = new WaitForSeconds(5f);

	//Current Health
	public float health {get; set;}

	//Current Health relative to Max Health
	public float healthPercent
	{
		get
		{
			// NaN when maxHealth is 0 and health is 0; callers that rescale health by this ratio
			// rely on the NaN check in InitializeStats and IncreaseHealth.
			return health / maxHealth;
		}
	}

	//Stats with all multipliers applied
	public float maxHealth
	{
		get
		{
			return ApplyMultipliers(_maxHealth, UpgradeType.MAX_HEALTH);
		}
	}

	public float healthRegen
	{
		get
		{
			return ApplyMultipliers(_healthRegen, UpgradeType.HEALTH_REGEN);
		}
	}

	public float bodyDamange
	{
		get
		{
			return ApplyMultipliers(_bodyDamange, UpgradeType.BODY_DAMAGE);
		}
	}

	public float bulletSpeed
	{
		get
		{
			return ApplyMultipliers(_bulletSpeed, UpgradeType.BULLET_SPEED);
		}
	}

	public float bulletDamage
	{
		get
		{
			return ApplyMultipliers(_bulletDamage, UpgradeType.BULLET_DAMAGE);
		}
	}

	public float reload
	{
		get
		{
			return ApplyMultipliers(_reload, UpgradeType.RELOAD);
		}
	}

	//Time between shots from the reload value
	public float timeBetweenShots
	{
		get
		{
			// Zero or negative reload falls back to one shot per second instead of dividing by
			// zero; reload 4 gives 0.25 seconds.
			if(reload > 0f)
			{
				return 1f / reload;
			}
			return 1f;
		}
	}

	public float movementSpeed
	{
		get
		{
			return ApplyMultipliers(_movementSpeed, UpgradeType.MOVEMENT_SPEED);
		}
	}

	public float penetration
	{
		get
		{
			return ApplyMultipliers(_penetration, UpgradeType.PENETRATION);
		}
	}

	void Awake()
	{
		// Set before Start so Start and later code see a bullet lifetime of 5 seconds.
		bulletTime = 5f;
		//Player is always visible
		if(localReferencesManager.isPlayer)
		{
			localReferencesManager.visibilityManager.isVisible = true;
			// Only the player loads levels here; AI levels are filled when SetUpgradeLevels is
			// called from elsewhere.
			SetUpgradeLevels();
		}
	}

	void Start()
	{
		// Reads movementSpeed through its multipliers, so it needs references set up by Awake;
		// IncreaseMovementSpeed recomputes the same formula.
		maxVelocity = (movementSpeed + localReferencesManager.upgradeManager.currentBaseUpgrade.shootForce) / mass / drag;
	}

	//Enemy leaves the camera view
	public void OnBecameInvisible()
	{
		if(localReferencesManager.isAI)
		{
			localReferencesManager.visibilityManager.isVisible = false;
			canvasEnemy.SetActive(false);
		}
	}

	//Enemy enters the camera view
	public void OnBecameVisible()
	{
		if(localReferencesManager.isAI)
		{
			localReferencesManager.visibilityManager.isVisible = true;
			canvasEnemy.SetActive(true);
			// The bar is skipped while hidden, so it is refreshed on becoming visible to show
			// health changes made offscreen.
			CheckResetSlider();
			localReferencesManager.aiMovement.SetExp(localReferencesManager.upgradeManager.exp);
		}
	}

	//Initialize Stats
	//Called when you Reset Stats
	public void InitializeStats()
	{
		//Set Upgraded Stats
		if(health != health)
		{
			// health != health is true only for NaN, e.g. after a 0/0 ratio; resetting to full
			// health keeps the NaN out of the rescale below.
			ResetHealth();
		}
		//Compare healthFraction with maxHealth
		float healthFraction = health / maxHealth;

		//Set Max Health and Health
		_maxHealth = localReferencesManager.upgradeManager.currentBaseUpgrade.maxHealth;
		// Keeps the same fraction of health when max changes: 50 of 100 with a new max of 150
		// becomes 75.
		health = maxHealth * healthFraction;

		//Set the rest of stats
		_healthRegen = localReferencesManager.upgradeManager.currentBaseUpgrade.healthRegen;
		_bodyDamange = localReferencesManager.upgradeManager.currentBaseUpgrade.bodyDamange;
		_bulletSpeed = localReferencesManager.upgradeManager.currentBaseUpgrade.bulletSpeed;
		_bulletDamage = localReferencesManager.upgradeManager.currentBaseUpgrade.bulletDamage;
		_reload = localReferencesManager.upgradeManager.currentBaseUpgrade.reload;
		_movementSpeed = localReferencesManager.upgradeManager.currentBaseUpgrade.movementSpeed;
		_penetration = localReferencesManager.upgradeManager.currentBaseUpgrade.penetration;
	}
	
	//Reset Health
	//Called when you die (playerMovement) also called on InitializeStats()
	public void ResetHealth()
	{
		//Set Health of Stats Script to MaxHealth
		health = maxHealth;

		//Reset Health Slider Value
		CheckResetSlider();

		//Stops the regeneration of Health
		StopCoroutine("HealthRegen");
	}

	//Reset
	//Called when you reach Credits Scene
	public void Reset()
	{
		currentBuff = null;
		// Clears the buff first so InitializeStats rescales against unbuffed maxHealth, then
		// ResetHealth fills health to that max.
		InitializeStats();
		ResetHealth();
	}
	
	//Reset Dead
	//Reset Dead value to Respawn
	public void ResetDead()
	{
		// TakeDamage ignores every hit while isDead is set, so respawn must call this.
		isDead = false;
	}

	//Sets stats Values
	//Called when you start playing (Game_Controller)
	public int SetUpgradeLevels()
	{
		//Check for "AI" or "Player" to fill levels
		if(localReferencesManager.isAI)
		{
			//Get Difficulty Stats
			maxHealthUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			damageUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			speedUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			bodyDamageUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			healUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			attackSpeedUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			bulletSpeedUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
			penetrationUpgradeLevel = localReferencesManager.gameController.GetDifficulty_StatsUpgradeLevel();
		}
		else if(localReferencesManager.isPlayer)
		{
			//Sets your stars effect
			star1 = localReferencesManager.gameUi_Manager.game_Gui.star1;
			star2 = localReferencesManager.gameUi_Manager.game_Gui.star2;
			star3 = localReferencesManager.gameUi_Manager.game_Gui.star3;
			//Check if PlayerPrefs Maxed
			if(PlayerPrefs_Saves.LoadAreStatsMaxed())
			{
				//Get max Level from player because all Stats Upgrades are Maxed
				//Substract 1 because UpgradeStats.prices has one empty
				int maxStatLevel = UpgradeStats.prices.Length - 1;

				maxHealthUpgradeLevel = maxStatLevel;
				damageUpgradeLevel = maxStatLevel;
				speedUpgradeLevel = maxStatLevel;
				bodyDamageUpgradeLevel = maxStatLevel;
				healUpgradeLevel = maxStatLevel;
				attackSpeedUpgradeLevel = maxStatLevel;
				bulletSpeedUpgradeLevel = maxStatLevel;
				penetrationUpgradeLevel = maxStatLevel;
			}
			else//Get all Stats from PlayerPrefs
			{
				//Fill with their upgrade level
				maxHealthUpgradeLevel = PlayerPrefs_Saves.LoadHealthLvL();
				damageUpgradeLevel = PlayerPrefs_Saves.LoadDamageLvL();
				speedUpgradeLevel = PlayerPrefs_Saves.LoadSpeedLvL();
				bodyDamageUpgradeLevel = PlayerPrefs_Saves.LoadBodyDamageLvL();
				healUpgradeLevel = PlayerPrefs_Saves.LoadHealLvL();
				attackSpeedUpgradeLevel = PlayerPrefs_Saves.LoadAttackSpeedLvL();
				bulletSpeedUpgradeLevel = PlayerPrefs_Saves.LoadBulletSpeedLvL();
				penetrationUpgradeLevel = PlayerPrefs_Saves.LoadBulletPenetrationLvL();
			}
		}

		//Get the total you could have (check by Level StatsUpgrade)
		int totalStats = maxHealthUpgradeLevel + damageUpgradeLevel + speedUpgradeLevel + bodyDamageUpgradeLevel + healUpgradeLevel
											   + attackSpeedUpgradeLevel + bulletSpeedUpgradeLevel + penetrationUpgradeLevel;      

		//Set your stars
		if(totalStats == (8 * (localReferencesManager.gameController.maxUpgradeStats - 1)))
		{
			star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(true);
            stars = 3;
		}
		else if(totalStats >= ((8 * (localReferencesManager.gameController.maxUpgradeStats - 1)) / 2))
		{
			star1.SetActive(false);
            star3.SetActive(false);
            star2.SetActive(true);
            stars = 2;
		}
		else if(totalStats > 0)
		{
        	star3.SetActive(false);
            star2.SetActive(false);
            star1.SetActive(true);
            // With totalStats 0 no branch runs, so stars and the star objects keep their earlier
            // values.
            stars = 1;
		}

		//Return the number of Stars
		return stars;
	}


	//Process Taken Damage
	public float TakeDamage(float dmg, Vector3 direction, float force)
	{
		// A dead, unbeatable or neverDie combatant returns 0, which callers treat as "not killed",
		// so no exp or second Die follows.
		if(isDead)	
		{ 
			return 0f; 
		}
			
		if(unbeatable)
		{
			return 0f;
		}
		
		if(neverDie)
		{
			return 0f;
		}
		//Animation Damage
		if(localReferencesManager.isPlayer)
		{
			localReferencesManager.playerMovement.DamageTween();
		}
		else if(localReferencesManager.isAI)
		{
			localReferencesManager.aiMovement.DamageTween();
		}
		// Flattening keeps the knockback impulse on the horizontal plane.
		direction.y = 0f;

		//Apply damage force
		localReferencesManager.thisRb.AddForce(force * direction.normalized, ForceMode.Impulse);

		//Remove the health
		health -= dmg;

		// Clamped at 0 so overkill never shows negative bars and the death branch below catches
		// exactly 0.
		if(health < 0f)
		{
			health = 0f;
		}
		//Check if the maximum health changed
		CheckChangeSlider();

		//Stops the healing if it is healing
		if(health > 0)
		{
			// Every surviving hit restarts the 5 second wait before regeneration.
			StopCoroutine("HealthRegen");
			if(gameObject.activeSelf)
			{
				StartCoroutine("HealthRegen");
			}
		}
		else//Die stats
		{
			//Main logic is done of the function that is calling this function to TakeDamage
			isDead = true;
			// A positive return means this hit killed; the value is the exp reward (current exp
			// plus 10) and the caller runs the death logic.
			return localReferencesManager.upgradeManager.exp + 10f;
		}
		return 0f;
	}

	//Health Improved
	public void IncreaseHealth(float amount)
	{
		//Change SliderBar at the end

		//Set Upgraded Stats
		if(health != health)
		{
			ResetHealth();
		}
		//Compare healthFraction with maxHealth
		float healthFraction = health / maxHealth;

		//Set Max Health and Health
		_maxHealth += amount;
		// Rescales current health so the percentage stays the same as max health grows.
		health = maxHealth * healthFraction;

		//Check if slider has it max value changed and resets the value
		CheckResetSlider();
	}
	
	//Healing Improved
	public void IncreaseHealthRegen(float amount)
	{
		_healthRegen += amount;
	}

	//Body Damage Improved
	public void IncreaseBodyDamage(float amount)
	{
		_bodyDamange += amount;
	}

	//Bullet Speed Improved
	public void IncreaseBulletSpeed(float amount)
	{
		_bulletSpeed += amount;
	}

	//Damage Improved
	public void IncreaseBulletDamage(float amount)
	{
		_bulletDamage += amount;
	}

	//Reload Improved
	public void IncreaseReload(float amount)
	{
		_reload += amount;
	}

	//Movement Improved
	public void IncreaseMovementSpeed(float amount)
	{
		_movementSpeed += amount;
		// maxVelocity is cached, so it must be recomputed whenever movement speed changes.
		maxVelocity = (movementSpeed + localReferencesManager.upgradeManager.currentBaseUpgrade.shootForce) / mass / drag;
	}

	//Penetration Improved
	public void IncreasePenetration(float amount)
	{
		_penetration += amount;
	}

	//Apply Buff contain by a buff zone or a multiplier zone
	public void ApplyBuff(BuffInfo buff)
	{
		//Get multiplier Value of MaxHealth
		float healthBuff = (maxHealth * buff.maxHealth);
		
		//Calculate actual health
		health += healthBuff;

		//The buff is actual buff
		currentBuff = buff;
		// The new buff may lower maxHealth, so health is kept within it.
		health = Mathf.Min(health, maxHealth);

		//Changes Slider
		InitSlider();
	}

	//Apply All Multipliers
	//val = value without applying buffs or upgraded stats
	//type = The variable of which applying
	public float ApplyMultipliers(float val, UpgradeType type)
	{
		// Order matters: buff and flat upgrade are added first, then the penalty fraction and
		// difficulty factor scale the sum, so upgrades are scaled by them too.
		float value = val;
		//Apply Buffs
		value = ApplyBuff(value, type);
		//Apply Upgrade Stats
		value = ApplyUpgradedStats(value, type);
		//Apply Difficulty Penalty
		value = ApplyPenalty(value);
		//Apply Difficulty Improve
		value = ApplyDifficulty(value);
		//Return Value
		return value;
	}

	//Caculate Buff Value
	//Called by ApplyMultipliers
	public float ApplyBuff(float val, UpgradeType type)
	{
		float value = val;
		if(currentBuff != null)
		{
			// Buff fields are fractions: maxHealth 0.5 turns 100 into 150.
			if(currentBuff.type != BuffType.NONE)
			{
				if(type == UpgradeType.MAX_HEALTH)
				{
					value += (value * currentBuff.maxHealth);
				}
				else if(type == UpgradeType.HEALTH_REGEN)
				{
					value += (value * currentBuff.healthRegen);
				}
				else if(type == UpgradeType.BODY_DAMAGE)
				{
					value += (value * currentBuff.bodyDamange);
				}
				else if(type == UpgradeType.BULLET_DAMAGE)
				{
					value += (value * currentBuff.bulletDamage);
				}
				else if(type == UpgradeType.BULLET_SPEED)
				{
					value += (value * currentBuff.bulletSpeed);
				}
				else if(type == UpgradeType.MOVEMENT_SPEED)
				{
					value += (value * currentBuff.movementSpeed);
				}
				else if(type == UpgradeType.PENETRATION)
				{
					value += (value * currentBuff.penetration);
				}
				else if(type == UpgradeType.RELOAD)
				{
					value += (value * currentBuff.reload);
				}
			}
		}
		return value;
	}

	//Apply Penalty of level of PlayersAI
	//Calculate Upgraded Value
	public float ApplyPenalty(float val)
	{
		if(localReferencesManager.isPlayer)
		{
			penalty = 0f;
		}
		else
		{
			// Has side effects: every stat read on an AI rewrites the public penalty field.
			SetPenalty();
		}
		return val - (val * penalty);
	}
	
	public void SetPenalty()
	{
		if(localReferencesManager.isAI)
		{
			//When have never die
			if(localReferencesManager.gameController.hittedMaxLevelTime == 0)
			{
				// Lerp clamps its factor, so above level 30 the penalty stays 0; level 15 gives
				// 0.375.
				penalty = Mathf.Lerp(easyPenalty, 0, ((float)localReferencesManager.upgradeManager.level / (float)easyPenaltyEndLevel));
			}
			else//When have is dead
			{
				// At 150 seconds after hittedMaxLevelTime the penalty is -0.125, reaching -0.25 at
				// 300 seconds and staying there.
				penalty = Mathf.Lerp(0, hardPenalty, ((Time.time - localReferencesManager.gameController.hittedMaxLevelTime) / hardPenaltyEndTime));
			}
		}
	}

    //Apply Difficulty
    //For AI only
    public float ApplyDifficulty(float val)
    {
        if(localReferencesManager.isPlayer)
        {
            return val;
        }

        return val * localReferencesManager.gameController.GetDifficulty_StatsMultiplier();
    }

	//Apply Your Upgraded Stats
	public float ApplyUpgradedStats(float val, UpgradeType type)
	{
		float value = val;
		if(type == UpgradeType.MAX_HEALTH)
		{
			value += UpgradeStats.ReturnHealthValue(maxHealthUpgradeLevel);
		}
		else if(type == UpgradeType.BODY_DAMAGE)
		{
			value += UpgradeStats.ReturnBodyDamageValue(bodyDamageUpgradeLevel);
		}
		else if(type == UpgradeType.BULLET_DAMAGE)
		{
			value += UpgradeStats.ReturnDamageValue(damageUpgradeLevel);
		}
		else if(type == UpgradeType.MOVEMENT_SPEED)
		{
			value += UpgradeStats.ReturnSpeedValue(speedUpgradeLevel);
		}
		else if(type == UpgradeType.HEALTH_REGEN)
		{
			value += UpgradeStats.ReturnHealValue(healUpgradeLevel);
		}
		else if(type == UpgradeType.RELOAD)
		{
			value += UpgradeStats.ReturnAttackSpeedValue(attackSpeedUpgradeLevel);
		}
		else if(type == UpgradeType.BULLET_SPEED)
		{
			value += UpgradeStats.ReturnBulletSpeedValue(bulletSpeedUpgradeLevel);
		}
		else if(type == UpgradeType.PENETRATION)
		{
			value += UpgradeStats.ReturnBulletPenetrationValue(penetrationUpgradeLevel);
		}
		return value;
	}

	//Use to change Slider Value
	void CheckChangeSlider()
	{
		//Player or Enemy Visible
		if((localReferencesManager.aiMovement != null) && !localReferencesManager.visibilityManager.isVisible)
		{
			// Hidden AI bars are skipped; CheckResetSlider redraws them on becoming visible.
			return;
		}

		//If is Player
		if(localReferencesManager.isPlayer)
		{
			// Slider and text show truncated integers, so 99.9 displays as 99.
			localReferencesManager.gameUi_Manager.game_Gui.healthSlider.value = (int)health;
			localReferencesManager.gameUi_Manager.game_Gui.healthText.text = ((int)health).ToString() + "/" + ((int)maxHealth).ToString();
		}//Else is enemy
		else if(localReferencesManager.isAI)
		{
			//Change scale value
			Vector3 barScale = healthBarEnemy.localScale;
			float healthFraction = (health / maxHealth);
			// The enemy bar width is the health fraction on the x scale, so the bar's full-size
			// scale.x must be 1.
			healthBarEnemy.localScale = new Vector3(healthFraction, barScale.y, barScale.z);
		}
	}

	//Use to reset Slider Value
	void CheckResetSlider()
	{
		//Player or Enemy Visible
		if(localReferencesManager.isAI && !localReferencesManager.visibilityManager.isVisible)
		{
			return;
		}
		//Max value has changed, so change the value of the slider
		InitSlider();
	}

	void InitSlider()
	{
		//If is Player
		if(localReferencesManager.isPlayer)
		{
			// Sets maxValue before value so the slider does not clamp the new value to an old,
			// smaller max.
			localReferencesManager.gameUi_Manager.game_Gui.healthSlider.maxValue = (int)maxHealth;
			localReferencesManager.gameUi_Manager.game_Gui.healthSlider.value = (int)health;
			localReferencesManager.gameUi_Manager.game_Gui.healthText.text = ((int)health).ToString() + "/" + ((int)maxHealth).ToString();
		}//Else is enemy
		else if(localReferencesManager.isAI)
		{
			//Change scale value
			Vector3 barScale = healthBarEnemy.localScale;
			float healthFraction = (health / maxHealth);
			healthBarEnemy.localScale = new Vector3(healthFraction, barScale.y, barScale.z);
		}
	}

	//Health Regeneration
	IEnumerator HealthRegen()
	{
		//Wait before start the healing
		yield return waitHealthRegen;
		//To the heal comes at last maxhealth
		while(health < maxHealth)
		{
			// Waits one frame per step so healing spreads over frames using Time.deltaTime.
			yield return null;
			//Healing process
			health += healthRegen * Time.deltaTime * maxHealth / 100f;
			//If healing is above maximum 
			if(health > maxHealth)
			{
				//The heal cames into maximum
				health = maxHealth;
			}
			//HealthSlider
			CheckChangeSlider();
		}
	}
}
