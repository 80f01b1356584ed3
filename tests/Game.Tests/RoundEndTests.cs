/*
 * Plays offline rounds against the AI tanks through Session commands and checks levels, classes,
 * AI behaviour, spawn protection, game over and the score board. Play opens a session already
 * inside a round, and Keys builds a run of key presses that ends in a half-second wait. Player and
 * Board read the player's references and the board text. Some tests also call game methods
 * directly, such as TakeDamage, Die, SetDifficulty or the GetDifficulty_ helpers, to check their
 * results without waiting for play to reach them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12-16 of a round against the AI tanks (class tree, AI tanks, spawn protection, game over, after the round),
/// and the rules they rest on.
/// </summary>
public class RoundEndTests
{
	static Session Play()
	{
		// Starts from the main menu: play, then OK on the AI pop-up, with a second's wait after
		// each. The caller disposes the session.
		Session session = new Session();
		session.Do("click main_Gui/play_Btn", "wait 1", "click aiDifficulty_Gui/ok_Btn", "wait 1");
		return session;
	}

	static string[] Keys(string key, int times)
	{
		// One line per press plus a trailing wait. For example, Keys("L", 2) gives "key L", "key
		// L", "wait 0.5", and times 0 gives only the wait.
		string[] lines = new string[times + 1];
		for (int i = 0; i < times; i++)
		{
			lines[i] = "key " + key;
		}
		lines[times] = "wait 0.5";
		return lines;
	}

	static AllReferencesManager Player()
	{
		return Session.Find<GameController>("GameController").playerReferencesManager;
	}

	[Fact]
	public void ClassTreeOffersChildrenThenBuffAndMobsFlyAndHit()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Player();
			Transform upgrades = player.upgradesTr;
			// Fourteen L presses take the level from 1 to 15, where the class choice offers Twin
			// in slot 0 and Spawner in slot 3.
			session.Do(Keys("L", 14));
			Assert.Equal(15, player.upgradeManager.level);
			string shown = session.Do("show");
			Assert.Contains("upgrade_0/Text \"Twin\"", shown);
			Assert.Contains("upgrade_3/Text \"Spawner\"", shown);
			float health = player.statsManager.maxHealth;
			// Picking Spawner swaps the visible upgrade model and changes the maximum health.
			session.Do("click upgrade_3", "wait 3");
			Assert.Equal("Spawner", player.upgradeManager.currentBaseUpgrade.name);
			Assert.True(upgrades.Find("Spawner").gameObject.activeSelf);
			Assert.False(upgrades.Find("SimpleCannon").gameObject.activeSelf);
			Assert.NotEqual(health, player.statsManager.maxHealth);

			// The spawner's mobs come out one by one, fly ahead while the right stick fires, and hit a shape.
			MobGeneratingManager generator = player.mobGeneratingManager;
			Assert.True(generator.mobTriangles[3].activeSelf);
			Vector3 home = generator.mobTriangles[3].transform.localPosition;
			session.Do("down joystickShoot 1500 540", "drag joystickShoot 1700 540", "wait 1");
			Assert.True(generator.isShooting);
			Assert.True(Vector3.Distance(home, generator.mobTriangles[3].transform.localPosition) > 3f);
			ShapeValues shape = null;
			// The loop keeps whichever shape the dictionary yields last; any shape will do.
			foreach (ShapeValues value in Session.Find<Shapes_Manager>("Shapes_Manager").ShapesValues.Values)
			{
				shape = value;
			}
			float exp = player.upgradeManager.exp;
			// For at most 30 frames, the shape is moved onto mob 3 each frame. The loop stops once
			// the shape's health bar drops under 0.99 or the player gains experience, and either
			// one counts as a hit.
			for (int i = 0; i < 30 && shape.shapeTakeDamage.healthBar.localScale.x > 0.99f && player.upgradeManager.exp == exp; i++)
			{
				shape.shapeLogic.transform.position = generator.mobTriangles[3].transform.position;
				session.Host.Frame();
			}
			Assert.True(shape.shapeTakeDamage.healthBar.localScale.x < 0.99f || player.upgradeManager.exp > exp);
			session.Do("up joystickShoot");

			// Levels are raised to 29 from wherever they are now, and no class choice shows there.
			// One more press reaches 30, which offers Overseer and Factory.
			session.Do(Keys("L", 29 - player.upgradeManager.level));
			Assert.Contains("upgradeCanvasGroup alpha=0 (not interactable)", session.Do("show"));
			session.Do(Keys("L", 1));
			shown = session.Do("show");
			Assert.Equal(30, player.upgradeManager.level);
			Assert.Contains("upgrade_0/Text \"Overseer\"", shown);
			Assert.Contains("upgrade_1/Text \"Factory\"", shown);
			// An evolution to another spawner brings its mobs back one per interval, not all at once.
			session.Do("click upgrade_1", "wait 0.8");
			// 0.8 s after picking Factory, mob 0 is out again while mob 3 is still inactive.
			Assert.True(generator.mobTriangles[0].activeSelf);
			Assert.False(generator.mobTriangles[3].activeSelf);
			session.Do("key M", "wait 1");
			Assert.Contains("upgrade_0/Text \"Necromancer\"", session.Do("show"));
			session.Do("click upgrade_0", "wait 1");
			Assert.True(upgrades.Find("Necromancer").gameObject.activeSelf);
			Assert.False(upgrades.Find("Spawner").gameObject.activeSelf);
			// Necromancer replaces Spawner, and buff slot 1 offers Health.
			Assert.Contains("buff_1/Text \"Health\"", session.Do("show"));
			health = player.statsManager.maxHealth;
			session.Do("click buff_1", "wait 1");
			Assert.Equal(BuffType.HEALTH, player.upgradeManager.currentBuff.type);
			Assert.True(player.upgradeManager.buffHealth.activeSelf);
			// The Health buff raises maximum health by a quarter, compared to whole units.
			Assert.Equal(health * 1.25f, player.statsManager.maxHealth, 0);
		}
	}

	[Fact]
	public void AiTanksPlayLevelDieAndTheBoardReorders()
	{
		using (Session session = Play())
		{
			AIEnemies_Manager manager = Session.Find<AIEnemies_Manager>("AIEnemies_Manager");
			GameController game = Session.Find<GameController>("GameController");
			// The round holds ten AI tanks. Their names and positions are recorded by key so that
			// changes can be counted.
			Assert.Equal(10, manager.EnemiesAI.Count);
			Dictionary<string, string> names = new Dictionary<string, string>();
			Dictionary<string, Vector3> places = new Dictionary<string, Vector3>();
			foreach (KeyValuePair<string, AIMovement> ai in manager.EnemiesAI)
			{
				names[ai.Key] = ai.Value.displayName;
				places[ai.Key] = ai.Value.transform.position;
			}
			string board = Board(game);
			// At the start the player is on the board with 0 experience, shown as [0].
			Assert.Contains(Player().playerMovement.displayName + " [0]", board);
			int respawned = 0;
			int moved = 0;
			int hit = 0;
			// Over 20 one-second steps, a changed display name counts as a respawn, a move of more
			// than 1 unit while the AI can play counts as movement, and health below maximum
			// counts as a hit. Each must happen at least once, and the board must change.
			for (int second = 0; second < 20; second++)
			{
				session.Do("wait 1");
				foreach (KeyValuePair<string, AIMovement> ai in manager.EnemiesAI)
				{
					if (ai.Value.displayName != names[ai.Key])
					{
						respawned++;
						names[ai.Key] = ai.Value.displayName;
					}
					if (ai.Value.canPlay && Vector3.Distance(places[ai.Key], ai.Value.transform.position) > 1f)
					{
						moved++;
					}
					if (ai.Value.referencesManager.statsManager.health < ai.Value.referencesManager.statsManager.maxHealth)
					{
						hit++;
					}
					places[ai.Key] = ai.Value.transform.position;
				}
			}
			Assert.True(moved > 0);
			Assert.True(hit > 0);
			Assert.True(respawned > 0);
			Assert.NotEqual(board, Board(game));
			foreach (AIMovement ai in manager.EnemiesAI.Values)
			{
				Assert.True(ai.gameObject.activeSelf);
			}

			// A respawned AI takes the player's level give or take 10; a spawn distance that no spot passes still spawns it.
			session.Do(Keys("L", 19));
			Assert.Equal(20, Player().upgradeManager.level);
			foreach (AIMovement ai in manager.EnemiesAI.Values)
			{
				ai.Die();
				Assert.InRange(ai.referencesManager.upgradeManager.level, 10, 29);
			}
			// With a minimum spawn distance that no spot can meet, Enemy_0 must still come back
			// active.
			manager.minSpawnEnemyDistance = 1000f;
			manager.EnemiesAI["Enemy_0"].Die();
			Assert.True(manager.EnemiesAI["Enemy_0"].gameObject.activeSelf);

			// A level with no free spot still places shapes and diamonds.
			GameObject full = new GameObject("full");
			full.layer = MainScene.TankLayer;
			full.AddComponent<BoxCollider>().isTrigger = true;
			full.transform.localScale = Vector3.one * 1000f;
			Shapes_Manager shapes = Session.Find<Shapes_Manager>("Shapes_Manager");
			GameObject shape = null, diamond = GameObject.Find("Diamonds Parent").transform.GetChild(0).gameObject;
			foreach (ShapeValues value in shapes.ShapesValues.Values)
			{
				shape = value.shapeLogic.gameObject;
			}
			shape.SetActive(false);
			diamond.SetActive(false);
			shapes.SetShape(shape);
			Session.Find<Diamonds_Manager>("Diamonds_Manager").SetDiamond(diamond);
			Assert.True(shape.activeSelf && diamond.activeSelf);
		}
	}

	static string Board(GameController game)
	{
		// Each row's text is followed by '|', for example "ai9 [1.0k]|ai8 [900]|". The string is
		// only compared, never parsed.
		string board = "";
		foreach (TMPro.TextMeshProUGUI row in game.playersTexts)
		{
			board += row.text + "|";
		}
		return board;
	}

	[Fact]
	public void SpawnProtectionShowsItsLabelAndLastsTenSeconds()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Player();
			// The Protected label shows at the start, and 30 damage leaves health at 60 while
			// protection is on.
			Assert.Contains("label Player/neverDieText \"Protected\"", session.Do("show"));
			session.Do("call Player StatsManager TakeDamage 30 1,0,0 1");
			Assert.Equal(60f, player.statsManager.health);
			// Protection is still on after 8 s and off by 9.5 s. After that the label is gone and
			// the same 30 damage lowers health by 30.
			session.Do("wait 8");
			Assert.True(player.statsManager.neverDie);
			session.Do("wait 1.5");
			Assert.False(player.statsManager.neverDie);
			Assert.DoesNotContain("neverDieText", session.Do("show"));
			float health = player.statsManager.health;
			session.Do("call Player StatsManager TakeDamage 30 1,0,0 1");
			Assert.Equal(health - 30f, player.statsManager.health);
		}
	}

	[Fact]
	public void GameOverKeepsBestPerDifficultyThenRestartReviveGemsPopUpMenuAndInterstitials()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Player();
			// Three presses reach level 4, which scores 33 on INTERMEDIATE. The 7 gems set during
			// the round are saved at game over, and this first game over shows an interstitial.
			session.Do(Keys("L", 3));
			Session.Find<GameUi_Manager>("GameUi_Manager").Consumables = 7;
			string said = session.Do("key O", "wait 3");
			Assert.Contains("interstitial", said);
			string shown = session.Do("show");
			Assert.Contains("text Canvas/gameOver_Gui/score_Txt \"Score  33\"", shown);
			Assert.Contains("text Canvas/gameOver_Gui/bestScore_Txt \"Best  33\"", shown);
			Assert.Contains("image Canvas/gameOver_Gui/HighScore", shown);
			Assert.Contains("difficultyImage sprite=intermediate", shown);
			Assert.DoesNotContain("panel Canvas/game_Gui", shown);
			Assert.Contains("title_Text \"Revive available!\"", shown);
			string prefs = session.Do("prefs");
			Assert.Contains("Consumables = 7 (int)", prefs);
			Assert.Contains("BestScoreINTERMEDIATE = 33 (int)", prefs);
			// No on the revive pop-up closes it.
			session.Do("click popUpVideo_Gui/panel/no_Button");
			Assert.DoesNotContain("popUpVideo_Gui/panel", session.Do("show"));

			// A scene loaded again brings its own ad manager, as Unity's does; the video below still pays once.
			new GameObject("Chartboost_Manager").AddComponent<Chartboost_Manager>();
			// The rewarded video adds 10 gems just once, taking 7 to 17, even with the second ad
			// manager present. The used button then drops to alpha 0.5.
			said = session.Do("click gameOver_Gui/consumables_Btn", "wait 1");
			Assert.Contains("rewarded video", said);
			prefs = session.Do("prefs");
			Assert.True(prefs.Contains("Consumables = 17 (int)"), prefs + said);
			Assert.Contains("consumables_Btn alpha=0.5", session.Do("show"));
			// Revive keeps level 4 and refills health to its maximum.
			session.Do("click gameOver_Gui/revive_Btn", "wait 1");
			Assert.True(player.gameObject.activeSelf);
			Assert.Equal(4, player.upgradeManager.level);
			Assert.Equal(player.statsManager.maxHealth, player.statsManager.health);
			Assert.Contains("levelText \"Level: 4\"", session.Do("show"));

			// The game over right after a revive shows no interstitial. After a restart to level
			// 1, the next game over does.
			Assert.DoesNotContain("interstitial", session.Do("key O", "wait 3"));
			session.Do("click gameOver_Gui/restart_Btn", "wait 1");
			Assert.Equal(1, player.upgradeManager.level);
			Assert.Contains("levelText \"Level: 1\"", session.Do("show"));
			Assert.Contains("interstitial", session.Do("key O", "wait 3"));
			shown = session.Do("show");
			// A round that scores 0 keeps the best at 33 and shows no HighScore image.
			Assert.Contains("\"Score  0\"", shown);
			Assert.Contains("\"Best  33\"", shown);
			Assert.DoesNotContain("HighScore", shown);
			session.Do("click gameOver_Gui/menu_Btn", "wait 1");
			shown = session.Do("show");
			Assert.Contains("button Canvas/main_Gui/play_Btn", shown);
			Assert.DoesNotContain("gameOver_Gui/restart_Btn", shown);

			// previousDifficulty_Btn moves the difficulty from INTERMEDIATE to BEGINNER. One press
			// there scores 5, a new best for BEGINNER, while the INTERMEDIATE best stays at 33.
			session.Do("click main_Gui/settings_Btn", "wait 1", "click settings_Gui/previousDifficulty_Btn", "click settings_Gui/back_Btn", "wait 1");
			session.Do("click main_Gui/play_Btn", "wait 1", "click aiDifficulty_Gui/ok_Btn", "wait 1");
			session.Do(Keys("L", 1));
			session.Do("key O", "wait 3");
			shown = session.Do("show");
			Assert.Contains("\"Best  5\"", shown);
			Assert.Contains("image Canvas/gameOver_Gui/HighScore", shown);
			Assert.Contains("difficultyImage sprite=beginner", shown);
			prefs = session.Do("prefs");
			Assert.Contains("BestScoreBEGINNER = 5 (int)", prefs);
			Assert.Contains("BestScoreINTERMEDIATE = 33 (int)", prefs);
		}
	}

	[Fact]
	public void MovingOrShootingEndsProtectionAndALethalHitKillsOnce()
	{
		using (Session session = Play())
		{
			// Moving ends the spawn protection early; a lethal hit returns the exp it gives, a dead tank takes nothing.
			StatsManager stats = Player().statsManager;
			// A lethal hit with 40 experience returns 50. A second hit on the dead tank returns 0
			// and leaves health at 0.
			Assert.True(stats.neverDie);
			session.Do("down joystick 300 300", "drag joystick 400 300", "wait 0.1", "up joystick");
			Assert.False(stats.neverDie);
			Player().upgradeManager.exp = 40f;
			Assert.Equal(50f, stats.TakeDamage(100f, Vector3.right, 1f));
			Assert.Equal(0f, stats.health);
			Assert.Equal(0f, stats.TakeDamage(10f, Vector3.right, 1f));

			// A revive protects again, until the player shoots.
			session.Do("key O", "wait 3", "click popUpVideo_Gui/panel/yes_Button", "wait 1");
			Assert.True(stats.neverDie);
			session.Do("down joystickShoot 1500 540", "drag joystickShoot 1700 540", "wait 0.1", "up joystickShoot");
			Assert.False(stats.neverDie);
		}
	}

	[Fact]
	public void DifficultyScalesAiStatsAimAndFlight()
	{
		using (Play())
		{
			GameController game = Session.Find<GameController>("GameController");
			StatsManager ai = Session.Find<AIEnemies_Manager>("AIEnemies_Manager").EnemiesAI["Enemy_0"].referencesManager.statsManager;
			// Parallel arrays indexed by difficulty: the AI stat factor, the top stats upgrade
			// level, the largest random turn to either side in degrees, and the run-speed
			// multiplier at 30.
			string[] levels = { Difficutly.BEGINNER, Difficutly.INTERMEDIATE, Difficutly.RANKED };
			float[] factors = { 0.75f, 1f, 1.25f };
			int[] maxUpgrade = { 0, 2, 4 };
			float[] maxTurn = { 20f, 10f, 0f };
			float[] runFar = { 0.5f, 0.5f, 1f };
			for (int d = 0; d < levels.Length; d++)
			{
				game.SetDifficulty(levels[d]);
				// Only AI stats scale: 8 becomes 6 on BEGINNER and 10 on RANKED, while the
				// player's 8 stays 8.
				Assert.Equal(8f * factors[d], ai.ApplyDifficulty(8f), 3);
				Assert.Equal(8f, Player().statsManager.ApplyDifficulty(8f), 3);
				Assert.Equal(runFar[d], game.GetDifficulty_RunSpeedMultiplier(30f), 3);
				// Fifty samples are drawn per difficulty because both values are random.
				for (int i = 0; i < 50; i++)
				{
					int level = game.GetDifficulty_StatsUpgradeLevel();
					Assert.InRange(level, 0, maxUpgrade[d]);
					float turn = game.GetDifficulty_RandomLookDir().eulerAngles.y;
					// The Euler y angle lies in 0 to 360, so Min folds a turn to either side into
					// one size; for example, 350 becomes 10.
					Assert.True(Mathf.Min(turn, 360f - turn) <= maxTurn[d] + 0.01f);
				}
			}
			game.SetDifficulty(Difficutly.BEGINNER);
			// The run-speed multiplier also depends on its argument: 0.7 at 12 on BEGINNER, and
			// 0.8 at 6 and 0.6 at 20 on INTERMEDIATE.
			Assert.Equal(0.7f, game.GetDifficulty_RunSpeedMultiplier(12f), 3);
			game.SetDifficulty(Difficutly.INTERMEDIATE);
			Assert.Equal(0.8f, game.GetDifficulty_RunSpeedMultiplier(6f), 3);
			Assert.Equal(0.6f, game.GetDifficulty_RunSpeedMultiplier(20f), 3);
		}
	}

	[Fact]
	public void TopTenBoardRanksByExperiencePlayerFirstOnTies()
	{
		using (Session session = Play())
		{
			GameController game = Session.Find<GameController>("GameController");
			AIEnemies_Manager manager = Session.Find<AIEnemies_Manager>("AIEnemies_Manager");
			int n = 0;
			// The ten AIs get the names ai0 to ai9 and experience from 100 to 1000.
			foreach (AIMovement ai in manager.EnemiesAI.Values)
			{
				ai.notInteraclive = true;
				ai.displayName = "ai" + n;
				ai.referencesManager.upgradeManager.exp = 100f * (n + 1);
				n++;
			}
			Player().upgradeManager.exp = 500f;
			session.Do("wait 1.1");
			string me = Player().playerMovement.displayName;
			// The player's 500 ties ai4's and is listed first. 1000 shows as 1.0k, and only ten
			// rows fit, so ai0 drops off.
			Assert.Equal("ai9 [1.0k]|ai8 [900]|ai7 [800]|ai6 [700]|ai5 [600]|" + me + " [500]|ai4 [500]|ai3 [400]|ai2 [300]|ai1 [200]|", Board(game));
			// At 50 the player falls below all ten AIs and leaves the board.
			Player().upgradeManager.exp = 50f;
			session.Do("wait 1");
			Assert.Equal("ai9 [1.0k]|ai8 [900]|ai7 [800]|ai6 [700]|ai5 [600]|ai4 [500]|ai3 [400]|ai2 [300]|ai1 [200]|ai0 [100]|", Board(game));
			// At 5000 the player tops the board, shown as 5.0k.
			Player().upgradeManager.exp = 5000f;
			session.Do("wait 1");
			Assert.StartsWith(me + " [5.0k]|ai9 [1.0k]|", Board(game));
		}
	}
}
