/*
 * Tracks an entity's experience, level and stat points, and turns earned experience into
 * level-ups, spendable points, a larger scale, base-upgrade choices and buffs. EarnExp feeds
 * LevelUp, which grants points and calls CheckForBaseUpgradeOrBuff. That check offers a new base
 * upgrade at levels 15, 30 and 45 and a buff from level 60: the player gets buttons, while an AI
 * gets a random pick. SetBaseUpgrade swaps the active cannon set, rebuilds stats and replays every
 * spent point, so stats match the new base's per-point values. The per-stat counters, upgradesLeft
 * and countUpgrades are shared state cleared by Reset, and isPlayer, isAI and isOnlinePlayer
 * decide which side effects run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	public AllReferencesManager localReferencesManager;
	[Header("BUFFS")]
	public GameObject buffDamage;
	public GameObject buffSpeed;
	public GameObject buffHealth;
	public GameObject buffHeal;
	[HideInInspector]
	public int level = 1;
	[HideInInspector]
	public BaseUpgrade currentBaseUpgrade;
	[HideInInspector]
	public BuffInfo currentBuff;
	[HideInInspector]
	public float exp;
	[HideInInspector]
	public int maxLevel;
	private float expForNextLevel;
	/// <summary>
	/// Counts base upgrades applied; Reset's starting upgrade takes it from -1 to 0, and the level
	/// thresholds in CheckForBaseUpgradeOrBuff compare against it.
	/// </summary>
	private int currentStage = -1;
	/// <summary>
	/// Cap on points ever granted, counted by countUpgrades; spending a point does not free room
	/// under it.
	/// </summary>
	private int maxUpgrades = 60;
	/// <summary>
	/// Per-stat cap: Upgrade refuses points beyond it and CheckMaxDisableButtons disables a stat's
	/// button once it is reached.
	/// </summary>
	private int maxPointsPerStat = 10;
	private CannonInfo currentCanon;
	private int countUpgrades;
	private int upgradesLeft;
	/// <summary>
	/// Points spent on each stat, from 0 to maxPointsPerStat. The stats manager only receives their
	/// multiplied effect, so these counts are kept so they can be replayed after a base change.
	/// </summary>
	private int MAX_HEALTH;
	private int HEALTH_REGEN;
	private int BODY_DAMAGE;
	private int BULLET_SPEED;
	private int BULLET_DAMAGE;
	private int RELOAD;
	private int MOVEMENT_SPEED;
	private int PENETRATION;
	/// <summary>
	/// Setting any of these flags, from the inspector or a key in Update, runs the matching debug
	/// action on the next frame and clears the flag.
	/// </summary>
	[Header("DEBUG")]
	public bool levelUp;
	public bool die;
	public bool maxedLevel;
	public bool delayMaxedLevel;

	private void Awake() {
		// LevelUp stops at this level; it is set here on every Awake.
		maxLevel = 70;
		if (delayMaxedLevel) {
			// Invoke by name calls Test after 3 seconds, which sets maxedLevel so the next Update
			// jumps straight to maxLevel.
			Invoke("Test", 3);
		}
	}

	void Test() {
		maxedLevel = true;
	}

	void Update() {
		// Keyboard shortcuts act only on the player's own instance.
		if (localReferencesManager.isPlayer) {
			if (Input.GetKeyDown(KeyCode.L)) {
				levelUp = true;
			}
			if (Input.GetKeyDown(KeyCode.M)) {
				maxedLevel = true;
			}
			if (Input.GetKeyDown(KeyCode.O)) {
				die = true;
			}
		}
		if (levelUp) {
			levelUp = false;
			Debug_EarnLevel(1);
		}
		if (die) {
			die = false;
			Debug_Die();
		}
		if (maxedLevel) {
			maxedLevel = false;
			// Grants exactly the levels still missing: at level 12 that is 58 levels.
			Debug_EarnLevel(maxLevel - level);
		}
	}

	public void OnBecameInvisible() {
		// An AI stops mob generation while off screen and restarts it when seen again;
		// currentBaseUpgrade must already be set.
		if (localReferencesManager.isAI && currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS) {
			localReferencesManager.mobGeneratingManager.Stop();
		}
	}

	public void OnBecameVisible() {
		if (localReferencesManager.isAI && currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS) {
			localReferencesManager.mobGeneratingManager.Begin();
		}
	}

	/// <summary>
	/// Restarts mob generation whatever the visibility, and shows the buff particles again; stats
	/// are not touched here.
	/// </summary>
	public void Revive() {
		if (currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS) {
			localReferencesManager.mobGeneratingManager.Begin();
		}
		ApplyBuffParticles();
	}

	/// <summary>
	/// Returns to level 1 with no points or buff, then applies the controller's first upgrade. The
	/// counters are zeroed before SetBaseUpgrade because its RegainUpgrades replays them, and
	/// currentStage is -1 so that first upgrade brings it to 0.
	/// </summary>
	public void Reset() {
		RemoveBuffParticles();
		currentBuff = null;
		currentStage = -1;
		countUpgrades = 0;
		upgradesLeft = 0;
		expForNextLevel = 0;
		exp = 0;
		level = 1;
		if (localReferencesManager.isPlayer) {
			localReferencesManager.gameUi_Manager.game_Gui.upgradesLeftText.text = upgradesLeft + string.Empty;
		}
		ResetUpgrades();
		FixScale();
		SetBaseUpgrade(localReferencesManager.gameController.GetFirstUpgrade());
	}

	private void ResetUpgrades() {
		MAX_HEALTH = 0;
		HEALTH_REGEN = 0;
		BODY_DAMAGE = 0;
		BULLET_SPEED = 0;
		BULLET_DAMAGE = 0;
		RELOAD = 0;
		MOVEMENT_SPEED = 0;
		PENETRATION = 0;
	}

	/// <summary>
	/// Spends one point on a stat; ignored when no points are left or the stat has reached
	/// maxPointsPerStat, so a point is never consumed without an effect.
	/// </summary>
	public void Upgrade(UpgradeType type) {
		if (upgradesLeft <= 0) {
			return;
		}
		if (type == UpgradeType.MAX_HEALTH && MAX_HEALTH < maxPointsPerStat) {
			UpgradeMaxHealth(1, false);
		} else if (type == UpgradeType.HEALTH_REGEN && HEALTH_REGEN < maxPointsPerStat) {
			UpgradeHealthRegen(1, false);
		} else if (type == UpgradeType.BODY_DAMAGE && BODY_DAMAGE < maxPointsPerStat) {
			UpgradeBodyDamage(1, false);
		} else if (type == UpgradeType.BULLET_SPEED  && BULLET_SPEED < maxPointsPerStat) {
			UpgradeBulletSpeed(1, false);
		} else if (type == UpgradeType.BULLET_DAMAGE && BULLET_DAMAGE < maxPointsPerStat) {
			UpgradeBulletDamage(1, false);
		} else if (type == UpgradeType.RELOAD && RELOAD < maxPointsPerStat) {
			UpgradeReload(1, false);
		} else if (type == UpgradeType.MOVEMENT_SPEED && MOVEMENT_SPEED < maxPointsPerStat) {
			UpgradeMovementSpeed(1, false);
		} else if (type == UpgradeType.PENETRATION && PENETRATION < maxPointsPerStat) {
			UpgradePenetration(1, false);
		} else {
			return;
		}
		// A point is spent only after a stat really changed; CheckMaxDisableButtons then disables
		// any stat that has just hit the cap.
		DecreaseUpgradesLeft();
		CheckMaxDisableButtons();
	}

	/// <summary>
	/// Reapplies every spent point with onlyStats true, so each stat grows by counter times the
	/// current base's per-point value while counters and bars stay unchanged. For example, 3
	/// MAX_HEALTH points with upgradeMaxHealth 20 add 60. It expects freshly initialized stats, as
	/// SetBaseUpgrade provides.
	/// </summary>
	public void RegainUpgrades() {
		UpgradeMaxHealth(MAX_HEALTH, true);
		UpgradeHealthRegen(HEALTH_REGEN, true);
		UpgradeBodyDamage(BODY_DAMAGE, true);
		UpgradeBulletSpeed(BULLET_SPEED, true);
		UpgradeBulletDamage(BULLET_DAMAGE, true);
		UpgradeReload(RELOAD, true);
		UpgradeMovementSpeed(MOVEMENT_SPEED, true);
		UpgradePenetration(PENETRATION, true);
	}

	/// <summary>
	/// All eight Upgrade methods follow one pattern: push amount times the base's per-point value
	/// to the stats manager, and when onlyStats is false also add to the counter and, if
	/// playerMovement is set, move the stat's bar.
	/// </summary>
	void UpgradeMaxHealth(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseHealth(amount * currentBaseUpgrade.upgradeMaxHealth);
		if (!onlyStats) {
			MAX_HEALTH += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.maxHealthBar.value = MAX_HEALTH;
			}
		}
	}
	void UpgradeHealthRegen(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseHealthRegen(amount * currentBaseUpgrade.upgradeHealthRegen);
		if (!onlyStats) {
			HEALTH_REGEN += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.healthRegenBar.value = HEALTH_REGEN;
			}
		}
	}
	void UpgradeBodyDamage(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseBodyDamage(amount * currentBaseUpgrade.upgradeBodyDamange);
		if (!onlyStats) {
			BODY_DAMAGE += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.bodyDamageBar.value = BODY_DAMAGE;
			}
		}
	}
	void UpgradeBulletSpeed(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseBulletSpeed(amount * currentBaseUpgrade.upgradeBulletSpeed);
		if (!onlyStats) {
			BULLET_SPEED += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.bulletSpeedBar.value = BULLET_SPEED;
			}
		}
	}
	void UpgradeBulletDamage(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseBulletDamage(amount * currentBaseUpgrade.upgradeBulletDamage);
		if (!onlyStats) {
			BULLET_DAMAGE += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.bulletDamageBar.value = BULLET_DAMAGE;
			}
		}
	}
	void UpgradeReload(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseReload(amount * currentBaseUpgrade.upgradeReload);
		if (!onlyStats) {
			RELOAD += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.reloadBar.value = RELOAD;
			}
		}
	}
	void UpgradeMovementSpeed(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreaseMovementSpeed(amount * currentBaseUpgrade.upgradeMovementSpeed);
		if (!onlyStats) {
			MOVEMENT_SPEED += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.movementSpeedBar.value = MOVEMENT_SPEED;
			}
		}
	}
	void UpgradePenetration(int amount, bool onlyStats) {
		localReferencesManager.statsManager.IncreasePenetration(amount * currentBaseUpgrade.upgradePenetration);
		if (!onlyStats) {
			PENETRATION += amount;
			if (localReferencesManager.playerMovement != null) {
				localReferencesManager.gameUi_Manager.game_Gui.penetrationBar.value = PENETRATION;
			}
		}
	}

	/// <summary>
	/// Grants a point only while fewer than maxUpgrades have been granted in total; for the player
	/// it refreshes the counter text and calls the panel animation if the panel is closed.
	/// </summary>
	void IncreaseUpgradesLeft() {
		if (countUpgrades < maxUpgrades) {
			upgradesLeft++;
			if (localReferencesManager.isPlayer) {
				localReferencesManager.gameUi_Manager.game_Gui.upgradesLeftText.text = upgradesLeft + string.Empty;
				if (localReferencesManager.gameUi_Manager.stateClose) {
					localReferencesManager.gameUi_Manager.LevelUpPanelAnimation();
				}
			}
			countUpgrades++;
		}
	}

	/// <summary>
	/// Relies on Upgrade having checked that a point is available. After the last point is spent
	/// while the panel is open, it calls the same panel animation that IncreaseUpgradesLeft uses.
	/// </summary>
	void DecreaseUpgradesLeft() {
		upgradesLeft--;
		if (localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.upgradesLeftText.text = upgradesLeft + string.Empty;
			if (upgradesLeft == 0 && !localReferencesManager.gameUi_Manager.stateClose) {
				localReferencesManager.gameUi_Manager.LevelUpPanelAnimation();
			}
		}
	}

	/// <summary>
	/// Only moves experience forward: a lower or equal total is ignored, and a higher one adds the
	/// difference through EarnExp.
	/// </summary>
	public void SetExp(float exp) {
		if (this.exp < exp) {
			EarnExp(exp - this.exp);
		}
	}

	public void EarnExp(float exp) {
		// An AI gains nothing when the gain would reach the total experience for the player's
		// level plus 10, unless that level is at or past maxLevel. The whole gain is dropped, not
		// trimmed: with the player at level 20, an AI can't reach level 30's total.
		if (localReferencesManager.isAI && localReferencesManager.gameController.playerReferencesManager.upgradeManager.level + 10 < maxLevel && this.exp + exp >= localReferencesManager.gameController.GetTotalExpForLevel(localReferencesManager.gameController.playerReferencesManager.upgradeManager.level + 10)) {
			return;
		}
		this.exp += exp;
		if (localReferencesManager.isPlayer) {
			localReferencesManager.playerMovement.SetExp(this.exp);
		} else if (localReferencesManager.isAI) {
			localReferencesManager.aiMovement.SetExp(this.exp);
		}
		// expForNextLevel is progress within the current level, kept apart from the running total
		// in exp.
		expForNextLevel += exp;
		bool levelUp;
		// Loops so one large gain can cross several levels; each pass subtracts the current
		// level's requirement before LevelUp raises the level. With requirements of 100 and then
		// 150, and more than 50 needed after that, a gain of 300 leaves 50 after two level-ups. At
		// maxLevel LevelUp returns early, but the requirement is still subtracted, so extra
		// experience is used up.
		do {
			levelUp = false;
			if (localReferencesManager.isPlayer) {
				if (level < maxLevel) {
					// The slider is set before the subtraction, so on a level-up pass it briefly
					// shows the unsubtracted value until the next pass.
					localReferencesManager.gameUi_Manager.game_Gui.expSlider.value = (int)expForNextLevel;
				} else {
					localReferencesManager.gameUi_Manager.game_Gui.expSlider.value = 0;
				}
			}
			if (expForNextLevel >= localReferencesManager.gameController.ExpPerLevel(level)) {
				expForNextLevel -= localReferencesManager.gameController.ExpPerLevel(level);
				levelUp = true;
				LevelUp();
			}
		} while (levelUp);
	}

	/// <summary>
	/// Point schedule: level 2 gives two, levels 3 to 50 one each, and above 50 only even levels
	/// give one. That adds up to 2 + 48 + 10 = 60 by level 70, matching maxUpgrades. Online players
	/// get no health or points here, but their level and scale still rise.
	/// </summary>
	void LevelUp() {
		if (level == maxLevel) {
			return;
		}
		level++;
		FixScale();
		if (!localReferencesManager.isOnlinePlayer) {
			localReferencesManager.statsManager.IncreaseHealth(10);
			if (level == 2) {
				IncreaseUpgradesLeft();
				IncreaseUpgradesLeft();
			} else if (level > 50) {
				if (level % 2 == 0) {
					IncreaseUpgradesLeft();
				}
			} else {
				IncreaseUpgradesLeft();
			}
		}
		if (localReferencesManager.isPlayer) {
			localReferencesManager.playerMovement.LevelUp();
		} else if (localReferencesManager.isAI) {
			localReferencesManager.aiMovement.LevelUp();
		}
		if (!localReferencesManager.isOnlinePlayer) {
			CheckForBaseUpgradeOrBuff();
		}
	}

	void CheckForBaseUpgradeOrBuff() {
		bool upgradeOrBuff = true;
		// Reaching level 15 at stage 0 or below, 30 at stage 1 or below, or 45 at stage 2 or below
		// offers the next base. Because SetBaseUpgrade runs this check again, a large level jump
		// can chain several upgrades for an AI.
		if ((level >= 15 && currentStage <= 0) || (level >= 30 && currentStage <= 1) || (level >= 45 && currentStage <= 2)) {
			if (NextBaseUpgrade()) {
				upgradeOrBuff = false;
			}
		}
		// From level 60 a buff is offered only when none is held and no base upgrade was offered
		// in this same check.
		if (level >= 60) {
			if (currentBuff == null || currentBuff.type == BuffType.NONE) {
				if (upgradeOrBuff) {
					NextBuff();
				}
			}
		}
	}

	/// <summary>
	/// The player gets choice buttons and this returns true before anything is chosen; an AI takes
	/// a random upgrade at once. It returns false when nothing is available or the entity is
	/// neither player nor AI.
	/// </summary>
	bool NextBaseUpgrade() {
		bool hasUpgrade;
		if (localReferencesManager.isPlayer) {
			BaseUpgrade[] availableUpgrades = localReferencesManager.gameController.GetAvailableUpgrades(currentBaseUpgrade);
			if (availableUpgrades.Length > 0) {
				hasUpgrade = true;
				localReferencesManager.gameUi_Manager.OpenUpgradesButtons(availableUpgrades);
			} else {
				hasUpgrade = false;
			}
		} else if (localReferencesManager.isAI) {
			BaseUpgrade upgrade = localReferencesManager.gameController.GetRandomUpgrade(currentBaseUpgrade);
			if (upgrade != null) {
				hasUpgrade = true;
				SetBaseUpgrade(upgrade);
			} else {
				hasUpgrade = false;
			}
		} else {
			hasUpgrade = false;
		}
		return hasUpgrade;
	}

	/// <summary>
	/// The order matters: advance the stage, swap cannons, set up the mob generator or shoot
	/// manager, then handle camera and network for the player. For non-online entities it then
	/// rebuilds stats from scratch, reapplies spent points and the buff, adds 10 health per level,
	/// and checks again in case the level already passes the next threshold.
	/// </summary>
	public void SetBaseUpgrade(BaseUpgrade bu) {
		currentStage++;
		currentBaseUpgrade = bu;
		SetCanons(bu.name);
		if (currentBaseUpgrade.cannonType == CannonType.MOB_GENERATING_CANNONS) {
			if (!localReferencesManager.isOnlinePlayer) {
				localReferencesManager.mobGeneratingManager.Stop();
				// An AI starts mob generation only when on screen, which matches the visibility
				// handlers above.
				if (localReferencesManager.isPlayer || (localReferencesManager.isAI && localReferencesManager.visibilityManager.isVisible)) {
					localReferencesManager.mobGeneratingManager.Begin();
				}
			}
		} else {
			if (!localReferencesManager.isOnlinePlayer) {
				localReferencesManager.mobGeneratingManager.Stop();
			}
			localReferencesManager.shootManager.SetCanons(currentCanon);
		}
		if (localReferencesManager.isPlayer) {
			localReferencesManager.smoothCameraFollow.IncreaseFieldOfView(currentBaseUpgrade.View);
			if (AllReferencesManager.isMulti) {
				localReferencesManager.multiplayerController.Send_Upgrade(currentBaseUpgrade.name);
			}
		}
		if (!localReferencesManager.isOnlinePlayer) {
			localReferencesManager.statsManager.InitializeStats();
			RegainUpgrades();
			ApplyBuff();
			localReferencesManager.statsManager.IncreaseHealth(10 * level);
			CheckForBaseUpgradeOrBuff();
		}
	}

    /// <summary>
    /// Hides the previous set and activates the child named upgradeName under the first grandchild,
    /// so the name must match a child there. Each child of that object is a cannon whose first
    /// child is its barrel.
    /// </summary>
    public void SetCanons(string upgradeName) {
        if (currentCanon != null) {
            currentCanon.parent.SetActive(false);
        }
        Transform parentTr = transform.GetChild(0).GetChild(0).Find(upgradeName);
        parentTr.gameObject.SetActive(true);
        Transform[] canons = new Transform[parentTr.childCount];
        for (int i = 0; i < canons.Length; i++) {
            canons[i] = parentTr.GetChild(i);
        }
        Transform[] canonBarrels = new Transform[canons.Length];
        for (int i = 0; i < canons.Length; i++) {
            canonBarrels[i] = canons[i].GetChild(0);
        }
        currentCanon = new CannonInfo(parentTr.gameObject, canons, canonBarrels);
    }

	void NextBuff() {
		if (localReferencesManager.isPlayer) {
			localReferencesManager.gameUi_Manager.OpenBuffsButtons(localReferencesManager.gameController.GetAvailableBuffs());
		} else if (localReferencesManager.isAI) {
			BuffInfo chosenBuff = localReferencesManager.gameController.GetRandomBuff();
			SetBuff(chosenBuff);
		}
	}

	public void SetBuff(BuffInfo buff) {
		currentBuff = buff;
		ApplyBuff();
	}

	/// <summary>
	/// Does nothing without a real buff. Only entities that aren't online players change stats and
	/// send the buff; online players only show the particles.
	/// </summary>
	void ApplyBuff() {
		if (currentBuff == null || currentBuff.type == BuffType.NONE) {
			return;
		}
		if (!localReferencesManager.isOnlinePlayer) {
			localReferencesManager.statsManager.ApplyBuff(currentBuff);
			if (AllReferencesManager.isMulti) {
				localReferencesManager.multiplayerController.Send_Buff(currentBuff.ID);
			}
		}
		ApplyBuffParticles();
	}
	void ApplyBuffParticles() {
		if (currentBuff == null || currentBuff.type == BuffType.NONE) {
			return;
		}
		if (currentBuff.type == BuffType.DAMAGE) {
			buffDamage.SetActive(true);
		} else if (currentBuff.type == BuffType.SPEED) {
			buffSpeed.SetActive(true);
		} else if (currentBuff.type == BuffType.HEALTH) {
			buffHealth.SetActive(true);
		} else if (currentBuff.type == BuffType.HEAL) {
			buffHeal.SetActive(true);
		}
	}
	void RemoveBuffParticles() {
		buffDamage.SetActive(false);
		buffSpeed.SetActive(false);
		buffHealth.SetActive(false);
		buffHeal.SetActive(false);
	}

	/// <summary>
	/// Scale grows 0.011 per level above 1, up to 0.5 extra: level 1 is 0.5, level 46 is 0.995, and
	/// from level 47 (0.506 extra) it stays at 1.0.
	/// </summary>
	void FixScale() {
		float scale = 0.011f * (level - 1);
		if (scale > 0.5f) {
			scale = 0.5f;
		}
		localReferencesManager.thisTr.localScale = Vector3.one * (0.5f + scale);
	}


	/// <summary>
	/// An exact match is enough because Upgrade never lets a counter pass the cap.
	/// </summary>
	void CheckMaxDisableButtons() {
		if (MAX_HEALTH == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.maxHealthButton.interactable = false;
		}
		if (HEALTH_REGEN == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.healthRegenButton.interactable = false;
		}
		if (BODY_DAMAGE == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.bodyDamageButton.interactable = false;
		}
		if (BULLET_SPEED == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.bulletSpeedButton.interactable = false;
		}
		if (BULLET_DAMAGE == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.bulletDamageButton.interactable = false;
		}
		if (RELOAD == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.reloadButton.interactable = false;
		}
		if (MOVEMENT_SPEED == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.movementSpeedButton.interactable = false;
		}
		if (PENETRATION == maxPointsPerStat && localReferencesManager.playerMovement != null) {
			localReferencesManager.gameUi_Manager.game_Gui.penetrationButton.interactable = false;
		}
	}

	/// <summary>
	/// Lists the stats still below the cap in a fixed order; the list is empty when all eight are
	/// maxed.
	/// </summary>
	public List<UpgradeType> GetAvailableUpgrades() {
		List<UpgradeType> types = new List<UpgradeType>();
		if (MAX_HEALTH < maxPointsPerStat) {
			types.Add(UpgradeType.MAX_HEALTH);
		}
		if (HEALTH_REGEN < maxPointsPerStat) {
			types.Add(UpgradeType.HEALTH_REGEN);
		}
		if (BODY_DAMAGE < maxPointsPerStat) {
			types.Add(UpgradeType.BODY_DAMAGE);
		}
		if (BULLET_SPEED < maxPointsPerStat) {
			types.Add(UpgradeType.BULLET_SPEED);
		}
		if (BULLET_DAMAGE < maxPointsPerStat) {
			types.Add(UpgradeType.BULLET_DAMAGE);
		}
		if (RELOAD < maxPointsPerStat) {
			types.Add(UpgradeType.RELOAD);
		}
		if (MOVEMENT_SPEED < maxPointsPerStat) {
			types.Add(UpgradeType.MOVEMENT_SPEED);
		}
		if (PENETRATION < maxPointsPerStat) {
			types.Add(UpgradeType.PENETRATION);
		}
		return types;
	}

	/// <summary>
	/// Feeds each level's requirement in turn, counted from the starting level; for an AI,
	/// EarnExp's cap can drop some of these gains.
	/// </summary>
	public void Debug_EarnLevel(int levels) {
		int initLevel = level;
		for (int i = 0; i < levels; i++) {
			EarnExp(localReferencesManager.gameController.ExpPerLevel(initLevel + i));
		}
	}

	public void Debug_Die() {
		if (localReferencesManager.isPlayer) {
			localReferencesManager.playerMovement.Die();
		} else if (localReferencesManager.isAI) {
			localReferencesManager.aiMovement.Die();
		}
		if (AllReferencesManager.isMulti) {
			localReferencesManager.multiplayerController.Send_Died(0, 0);
		}
	}

}
