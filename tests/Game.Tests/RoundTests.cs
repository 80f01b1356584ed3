/*
 * Drives a full round in the main scene through a scripted Session. Each test starts the game with
 * Play: the name is typed, play is clicked and the difficulty is confirmed. The test then feeds
 * input commands such as stick presses, drags, waits and key presses. It checks the text the
 * session shows or the live GameController, manager and transform state. Aim turns a ground target
 * into a stick drag, and PlayerBullets narrows the shared bullet pool to the player's active
 * bullets.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// A round against the AI tanks in MainScene, first half: play, the sticks, shapes, diamonds, levels.
/// </summary>
public class RoundTests
{
	static GameController Game
	{
		// Looked up on every read rather than cached, so each use reaches the object named
		// GameController that the current session holds.
		get { return Session.Find<GameController>("GameController"); }
	}

	/// <summary>
	/// Starts a round the way a player does: name, play, then the difficulty panel's ok. The
	/// one-second waits give each step time to take effect before the next command. The caller owns
	/// the returned session and disposes it with using.
	/// </summary>
	static Session Play()
	{
		Session session = new Session();
		session.Do("type main_Gui/playerNameInput Tester", "click main_Gui/play_Btn", "wait 1", "click aiDifficulty_Gui/ok_Btn", "wait 1");
		return session;
	}

	/// <summary>A drag on a stick (the right one, pressed at 1500 500, unless told) toward a point of the ground.</summary>
	static string Aim(Vector3 from, Vector3 to, float x = 1500f, float y = 500f)
	{
		// Atan2(dx, dz) is the ground heading measured from world +z toward +x, which the stick
		// reads as screen up toward right. The drag ends 200 pixels from the press point in that
		// direction. Example: a target straight along +x gives 90 degrees, so from the default
		// press the drag goes to 1700 500.
		float angle = Mathf.Atan2(to.x - from.x, to.z - from.z);
		// The format 0:0 rounds to whole pixels. The invariant culture keeps the command text the
		// same on any machine locale.
		return string.Format(CultureInfo.InvariantCulture, "drag joystick {0:0} {1:0}", x + 200f * Mathf.Sin(angle), y + 200f * Mathf.Cos(angle));
	}

	static List<BulletInfo> PlayerBullets()
	{
		List<BulletInfo> bullets = new List<BulletInfo>();
		foreach (BulletInfo bullet in Game.bulletsInRoom.Values)
		{
			// The dictionary holds the whole pool, including inactive bullets and the AI tanks'
			// bullets. A bullet counts only if it is active and its movement points at the
			// player's references manager.
			if (bullet.gameObject.activeSelf && bullet.bulletMovement.localReferencesManager == Game.playerReferencesManager)
			{
				bullets.Add(bullet);
			}
		}
		return bullets;
	}

	[Fact]
	public void PlayAsksTheDifficultyOnceThenSpawnsThePlayerWithHudAndBoard()
	{
		using (Session session = new Session())
		{
			session.Do("type main_Gui/playerNameInput Tester", "click main_Gui/play_Btn", "wait 1");
			// Without the notShowAgain toggle saved, the first play shows the difficulty panel.
			// The trailing newline matches that panel's own line only, not the lines of its
			// children.
			Assert.Contains("panel Canvas/aiDifficulty_Gui\n", session.Do("show"));
			string shown = session.Do("toggle aiDifficulty_Gui/notShowAgain_Toggle on", "click aiDifficulty_Gui/ok_Btn", "wait 2", "show");
			Assert.Contains("text Canvas/game_Gui/playerNameText \"Tester (0)\"", shown);
			Assert.Contains("text Canvas/game_Gui/levelText \"Level: 1\"", shown);
			Assert.Contains("text Canvas/game_Gui/healthText \"60/60\"", shown);
			Assert.Contains("\"Tester [0]\"", shown);
			// Splitting on the row prefix gives one piece more than there are rows, so 11 pieces
			// means 10 board rows.
			Assert.Equal(10, shown.Split("text Canvas/game_Gui/board/row_").Length - 1);
			Vector3 player = Game.playerReferencesManager.thisTr.position;
			Vector3 camera = Camera.main.transform.position;
			// The camera must sit over the player on the ground plane, within 2 units in x and z.
			// Height is ignored.
			Assert.True(new Vector2(player.x - camera.x, player.z - camera.z).magnitude < 2f);

			// After the restart the saved toggle skips the difficulty panel, so play leads
			// straight into level 1 without a name being typed again.
			session.Restart();
			shown = session.Do("click main_Gui/play_Btn", "wait 2", "show");
			Assert.DoesNotContain("panel Canvas/aiDifficulty_Gui\n", shown);
			Assert.Contains("text Canvas/game_Gui/levelText \"Level: 1\"", shown);
		}
	}

	[Fact]
	public void SticksMoveInsideTheBoundsAimAndFirePooledBullets()
	{
		using (Session session = Play())
		{
			Transform player = Game.playerReferencesManager.thisTr;
			float bound = Session.Find<GameValues_Manager>("GameValues_Manager").ReturnLevelBounds().x;
			float side = player.position.x >= 0f ? 1f : -1f;
			float startX = player.position.x;
			// side is +1 when the player spawned with x at or right of 0. The first drag then
			// points toward the middle, and the tank must cover more than 3 units. The second drag
			// heads for that side's edge and is held for 7 seconds.
			session.Do("down joystick 300 300", "drag joystick " + (side > 0f ? 100 : 500) + " 300", "wait 1");
			Assert.True((startX - player.position.x) * side > 3f);
			session.Do("drag joystick " + (side > 0f ? 500 : 100) + " 300", "wait 7", "up joystick");
			// The tank must be held at the bound, with 0.01 allowed over it, yet end within half a
			// unit of it, so it reached the edge rather than stopping short.
			Assert.True(Mathf.Abs(player.position.x) <= bound + 0.01f && Mathf.Abs(player.position.x) > bound - 0.5f);

			// Aim down-right (150 degrees from screen up) and fire.
			session.Do("down joystick 1500 500", "drag joystick 1600 327", "wait 0.1");
			// The drag from 1500 500 to 1600 327 is 100 across and 173 down, a 200-pixel throw at
			// atan2(100, -173) = 150 degrees. The turret's y angle must match it to the whole
			// degree.
			Assert.Equal(150f, Game.playerReferencesManager.rotateTr.eulerAngles.y, 0);
			// Holding the fire stick for 0.1 s must produce exactly one player bullet.
			BulletInfo first = Assert.Single(PlayerBullets());
			Assert.Equal(150f, first.transform.eulerAngles.y, 0);
			Vector3 start = first.transform.position;
			session.Do("wait 0.05");
			Vector3 flown = first.transform.position - start;
			// In 0.05 s the bullet must cover more than half a unit, within one degree of the
			// 150-degree heading.
			Assert.True(flown.magnitude > 0.5f && Vector3.Angle(flown, Quaternion.Euler(0f, 150f, 0f) * Vector3.forward) < 1f);
			session.Do("up joystick", "wait 5");
			// Five seconds after release, the first bullet is either inactive again or reused by
			// another tank.
			Assert.True(!first.gameObject.activeSelf || first.bulletMovement.localReferencesManager != Game.playerReferencesManager);
			Assert.Empty(PlayerBullets());
			int pooled = Game.bulletsInRoom.Count;
			session.Do("down joystick 1500 500", "drag joystick 1600 327", "wait 0.1");
			Assert.NotEmpty(PlayerBullets());
			// Firing again must reuse pooled bullets, so the pool's size stays the same.
			Assert.Equal(pooled, Game.bulletsInRoom.Count);
		}
	}

	[Fact]
	public void HitShapeLosesHealthAndItsKillGivesExpAndRespawnsIt()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Game.playerReferencesManager;
			ShapeTakeDamage target = null;
			foreach (ShapeValues shape in Session.Find<Shapes_Manager>("Shapes_Manager").ShapesValues.Values)
			{
				ShapeTakeDamage candidate = shape.shapeTakeDamage;
				// Keeps the nearest active cube. The null check lets the first cube found seed the
				// comparison.
				if (candidate.shape == Shapes.Cube && candidate.gameObject.activeSelf && (target == null || Vector3.Distance(candidate.transform.position, player.thisTr.position) < Vector3.Distance(target.transform.position, player.thisTr.position)))
				{
					target = candidate;
				}
			}
			// A ram takes the tank's body damage off the shape.
			target.transform.position = player.thisTr.position;
			session.Do("wait 0.1");
			// A health bar scaled below 1 in x shows that the cube took damage.
			Assert.True(target.healthBar.localScale.x < 1f);

			session.Do("down joystick 300 300", "down joystick 1500 500");
			bool respawned = false;
			// Up to 80 steps of 0.25 s, so 20 s of play. Each step the fire stick and then the
			// move stick (pressed at 300 300) are aimed at the cube's last position. A jump of
			// more than 5 units between steps is taken as the kill and the respawn.
			for (int i = 0; i < 80 && !respawned; i++)
			{
				Vector3 last = target.transform.position;
				session.Do(Aim(player.thisTr.position, last), Aim(player.thisTr.position, last, 300f, 300f), "wait 0.25");
				respawned = Vector3.Distance(last, target.transform.position) > 5f;
			}
			Assert.True(respawned && target.gameObject.activeSelf);
			// The kill must have given at least 10 exp, and the respawned cube starts at full
			// health.
			Assert.True(player.upgradeManager.exp >= 10f);
			Assert.Equal(1f, target.healthBar.localScale.x);
		}
	}

	[Fact]
	public void PlayerCollectsADiamondWhichMovesOn()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Game.playerReferencesManager;
			GameUi_Manager gameUi = Session.Find<GameUi_Manager>("GameUi_Manager");
			Transform diamonds = GameObject.Find("Diamonds Parent").transform;
			Transform target = diamonds.GetChild(0);
			// Picks the diamond nearest the player, starting from the first child.
			for (int i = 1; i < diamonds.childCount; i++)
			{
				if (Vector3.Distance(diamonds.GetChild(i).position, player.thisTr.position) < Vector3.Distance(target.position, player.thisTr.position))
				{
					target = diamonds.GetChild(i);
				}
			}
			int sounds = player.audio_Manager.Consumable_Audio.timesPlayed;
			session.Do("down joystick 300 300", "down joystick 1500 500");
			Vector3 last = target.position;
			// Chases for up to 80 steps, stopping as soon as the consumables counter leaves 0.
			for (int i = 0; i < 80 && gameUi.Consumables == 0; i++)
			{
				last = target.position;
				session.Do(Aim(player.thisTr.position, last), Aim(player.thisTr.position, last, 300f, 300f), "wait 0.25");
			}
			Assert.Equal(1, gameUi.Consumables);
			// last holds the diamond's position before the step that collected it. Being more than
			// 3 units from there while still active shows it moved on rather than vanished.
			Assert.True(target.gameObject.activeSelf && Vector3.Distance(last, target.position) > 3f);
			Assert.True(player.audio_Manager.Consumable_Audio.timesPlayed > sounds);
			// The get command prints the property; the collect particle must be playing.
			Assert.Contains("= true", session.Do("get Particles_Manager Particles_Manager.DiamondParticleValues[0].thisParticle.isPlaying"));

			// Heading out over the level's edge, the diamond stops at the bound (it moves only in view, and
			// coming into view picks a new direction, so it is steered once it is seen).
			float bound = Session.Find<GameValues_Manager>("GameValues_Manager").ReturnLevelBounds().x;
			player.thisTr.position = new Vector3(bound - 4f, player.thisTr.position.y, player.thisTr.position.z);
			target.position = new Vector3(bound - 0.001f, target.position.y, player.thisTr.position.z + 4f);
			session.Do("wait 0.5");
			// The x is set again after the half-second wait because the diamond may have moved
			// meanwhile. A push along +x must then leave it no farther out than the bound after
			// one short step.
			target.position = new Vector3(bound - 0.001f, target.position.y, target.position.z);
			target.GetComponent<DiamondLogic>().MoveAwayFromShape(Vector3.right);
			session.Do("wait 0.017");
			Assert.True(target.position.x <= bound);
		}
	}

	[Fact]
	public void LevelUpsShowInTheHudGivePointsAndTheStatButtonSpendsOne()
	{
		using (Session session = Play())
		{
			AllReferencesManager player = Game.playerReferencesManager;
			// Each key L raises the player one level.
			string shown = session.Do("key L", "show");
			Assert.Contains("text Canvas/game_Gui/levelText \"Level: 2\"", shown);
			Assert.Contains("slider Canvas/game_Gui/expSlider 0 (0..11)", shown);
			Assert.Contains("text Canvas/game_Gui/levelUpPanelRect/upgradesLeftText \"2\"", shown);
			float health = player.statsManager.maxHealth;
			// The stat button spends a point on the press and release pair. Afterwards the max
			// health bar stands at 1 of 10, one point is left, and max health has grown.
			shown = session.Do("down levelUpPanelRect/maxHealthButton", "up levelUpPanelRect/maxHealthButton", "show");
			Assert.Contains("slider Canvas/game_Gui/levelUpPanelRect/maxHealthBar 1 (0..10)", shown);
			Assert.Contains("upgradesLeftText \"1\"", shown);
			Assert.True(player.statsManager.maxHealth > health);

			// One point a level up to 50, then one every second level.
			int level = 2;
			int[] levels = { 50, 51, 52, 70 };
			// Worked totals: after spending one at level 2 there is 1 left. Levels 3 to 50 add 48,
			// giving 49. Level 51 adds none, and level 52 adds one for 50. The nine even levels 54
			// to 70 bring the total to 59.
			int[] points = { 49, 49, 50, 59 };
			for (int i = 0; i < levels.Length; i++)
			{
				while (level < levels[i])
				{
					session.Do("key L");
					level++;
				}
				shown = session.Do("show");
				Assert.Contains("levelText \"Level: " + levels[i] + "\"", shown);
				Assert.Contains("upgradesLeftText \"" + points[i] + "\"", shown);
			}
		}
	}

	[Fact]
	public void BulletAndMobIdsAreUniqueCountOnAndJoinThePlayerIdOnline()
	{
		using (Play())
		{
			GameController game = Game;
			int lowest = int.MaxValue;
			foreach (string key in game.bulletsAndMobsInRoom.Keys)
			{
				// Keys are numeric strings, and the lowest of all bullet and mob IDs must be 100.
				lowest = Mathf.Min(lowest, int.Parse(key));
			}
			Assert.Equal(100, lowest);
			HashSet<string> ids = new HashSet<string>();
			List<MobGeneratingManager> generators = new List<MobGeneratingManager>();
			generators.Add(game.playerReferencesManager.mobGeneratingManager);
			// Gathers the player's mob generator and every AI tank's.
			foreach (AIMovement ai in Session.Find<AIEnemies_Manager>("AIEnemies_Manager").EnemiesAI.Values)
			{
				generators.Add(ai.referencesManager.mobGeneratingManager);
			}
			foreach (MobGeneratingManager generator in generators)
			{
				foreach (GameObject mob in generator.mobTriangles)
				{
					// HashSet.Add returns false on a repeat, so any two mobs sharing a name fail
					// the test. Each triangle's name must parse to its ID and map to the same
					// object in both dictionaries.
					Assert.True(ids.Add(mob.name));
					Assert.Equal(int.Parse(mob.name), game.mobsInRoom[mob.name].ID);
					Assert.Same(mob, game.bulletsAndMobsInRoom[mob.name]);
				}
				foreach (GameObject mob in generator.mobSquares)
				{
					Assert.True(ids.Add(mob.name));
					Assert.Same(mob, game.mobsInRoom[mob.name].gameObject);
				}
			}
			// The mob with ID 100 must exist, and no pooled bullet may reuse a mob's ID.
			Assert.Contains("100", ids);
			foreach (string bullet in game.bulletsInRoom.Keys)
			{
				Assert.DoesNotContain(bullet, ids);
			}
			int next = game.GetNextBulletID();
			Assert.DoesNotContain(next.ToString(), ids);
			// Bullet IDs come from one counter that rises by one per call. The multiplayer counter
			// is separate and counts from 1.
			Assert.Equal(next + 1, game.GetNextBulletID());
			Assert.Equal(1, game.GetNextMultiplayerBulletID());
			Assert.Equal(2, game.GetNextMultiplayerBulletID());
			int playerID = NetworkUtils.localPlayerID;
			// Both values are static and outlive the session, so they are saved here and put back
			// in finally for the other tests.
			AllReferencesManager.isMulti = true;
			NetworkUtils.localPlayerID = 3;
			try
			{
				// In multiplayer the ID is the player number's digits written before the counter.
				// With player 3 and a counter at next + 2 (two calls were already made), a next of
				// 150 would give 3152.
				Assert.Equal(int.Parse("3" + (next + 2)), game.GetNextBulletID());
				// Player 11's early bullet and player 1's a thousand bullets later get different IDs, and
				// player 1's still reads back as its own (ID / 1000, as ResetWithID reads it).
				NetworkUtils.localPlayerID = 11;
				int early = game.GetNextBulletID();
				NetworkUtils.localPlayerID = 1;
				// 999 calls plus the late one move the counter a thousand past the early ID's
				// value before player 1's ID is read.
				for (int i = 0; i < 999; i++)
				{
					game.GetNextBulletID();
				}
				int late = game.GetNextBulletID();
				Assert.NotEqual(early, late);
				Assert.Equal(1, late / 1000);
			}
			finally
			{
				AllReferencesManager.isMulti = false;
				NetworkUtils.localPlayerID = playerID;
			}
		}
	}
}
