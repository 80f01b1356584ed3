/*
 * Plays online sessions against ServerStandIn. Server messages are typed as session lines, and the
 * client's replies are read back from ServerStandIn.Log with LastLog. Each test wraps its session
 * in Online, whose Dispose stops the server and clears the static NetworkUtils state, so no
 * connection, room or pending native pop-up carries into the next test. Most tests first call
 * Join, which passes the version check with ERROR.CODE=-1 and waits for MultiplayerScene. They
 * then push SERVER messages with Send and check scene objects or the logged CLIENT messages.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 21-22: connecting to the game server (the SmartFox stand-in, played by the operator's `server` commands)
/// and the online match, plus the reading of the server's messages they rest on.
/// </summary>
public class OnlineTests
{
	/// <summary>
	/// A session whose server and online state are ended with it (both are static).
	/// </summary>
	sealed class Online : IDisposable
	{
		/// <summary>
		/// The session is created with the wrapper, so it lives exactly as long as the online state
		/// that Dispose tears down.
		/// </summary>
		public readonly Session Session = new Session();

		public string Do(params string[] lines)
		{
			return Session.Do(lines);
		}

		/// <summary>Starts the server, connects as NAME, lets the version pass and waits for the match.</summary>
		public void Join(string name)
		{
			// ERROR.CODE=-1 is the reply that lets the connection through. The wait after it gives
			// the scene change time to happen before the assertion checks it.
			Do("server start", "type main_Gui/playerNameInput " + name, "click main_Gui/playMultiPlayer", "wait 0.5",
				"server send SERVER.ALLOW.CONNECTION ERROR.CODE=-1", "wait 1");
			Assert.Equal("MultiplayerScene", SceneManager.GetActiveScene().name);
		}

		public string Send(string command)
		{
			// Each message gets 0.2 s of frames before the caller checks its effect. The returned
			// text is the session's output for those lines.
			return Do("server send " + command, "wait 0.2");
		}

		public void Dispose()
		{
			// Teardown runs in a fixed order. The server stops first, then the client connection
			// is closed and cleared, then any native pop-ups left open are answered. The session
			// is disposed last.
			ServerStandIn.Stop();
			NetworkUtils.Disconnect();
			NetworkUtils.connection = null;
			// Each pending pop-up is answered with CLOSED, or with NO if that is not taken. The
			// loop ends when none is pending or when neither answer is accepted, so a pop-up that
			// refuses both cannot keep it spinning.
			while (NativePopUps.Pending && (NativePopUps.Answer("CLOSED") || NativePopUps.Answer("NO")))
			{
			}
			Session.Dispose();
		}
	}

	/// <summary>
	/// A full join for enemy ID 7 at (3, 3) facing 90 degrees, with full health, 10 experience, no
	/// class or buff and the Red body. Later checks find this enemy by that ID.
	/// </summary>
	const string Bob = "SERVER.USER.JOINED ENEMY.ID=7 NAME=Bob POSX=3 POSZ=3 ROTY=90 HEALTH.PERCENT=1 EXP=10 IS.PROTECTED=false UPGRADE.NAME= BUFF.ID=-1 BODY.NAME=Red STARS=2";

	/// <summary>
	/// Returns the newest log line for a command, searching from the end. A line matches if it is
	/// the command alone or the command followed by a space, so a longer command that merely begins
	/// with the same text is not taken. Returns null if the command was never sent.
	/// </summary>
	static string LastLog(string command)
	{
		IReadOnlyList<string> log = ServerStandIn.Log;
		for (int i = log.Count - 1; i >= 0; i--)
		{
			if (log[i].StartsWith(command + " ") || log[i] == command)
			{
				return log[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first bullet in the room that is flagged as multiplayer and has the given ID, or
	/// null. Offline bullets with the same ID are skipped.
	/// </summary>
	static BulletInfo OnlineBullet(int id)
	{
		foreach (BulletInfo bullet in Session.Find<GameController>("GameController").bulletsInRoom.Values)
		{
			if (bullet.isMultiplayerBullet && bullet.ID == id)
			{
				return bullet;
			}
		}
		return null;
	}

	static Vector3 PlayerPosition()
	{
		return Session.Find<GameController>("GameController").player.position;
	}

	[Fact]
	public void Job21_ConnectsToTheServerAndJoinsTheMatch()
	{
		using (Online online = new Online())
		{
			// With no server running, the click shows an "Unknown error" pop-up, stays in the main
			// scene and throws nothing. The pop-up is then closed.
			string shown = online.Do("click main_Gui/playMultiPlayer", "wait 1");
			Assert.Contains("Unknown error", shown);
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			Assert.Empty(EngineHost.Exceptions);
			online.Do("answer CLOSED");

			online.Do("server start", "type main_Gui/playerNameInput Ann", "click main_Gui/playMultiPlayer", "wait 1");
			// The client first sends its store and version, then waits. The scene changes only
			// after the server's ERROR.CODE=-1 reply.
			Assert.Equal("CLIENT.VALIDATE STORE=google VERSION=1.0", LastLog("CLIENT.VALIDATE"));
			online.Do("server send SERVER.ALLOW.CONNECTION ERROR.CODE=-1", "wait 2");

			Assert.Equal("MultiplayerScene", SceneManager.GetActiveScene().name);
			Assert.True(NetworkUtils.IsConnected());
			Assert.NotNull(NetworkUtils.connectedRoom);
			Vector3 at = PlayerPosition();
			string joined = LastLog("CLIENT.JOINED");
			// The x position is formatted with the invariant culture, so the expected text uses a
			// '.' decimal point on any machine locale. The message ends with the default Blue body
			// and zero stars.
			Assert.StartsWith("CLIENT.JOINED NAME=Ann POSX=" + at.x.ToString(System.Globalization.CultureInfo.InvariantCulture), joined);
			Assert.EndsWith("BODY.NAME=Blue STARS=0", joined);
		}
	}

	[Fact]
	public void ConnectingScreenClosesOnUpdateRequiredServerDownAndAbort()
	{
		using (Online online = new Online())
		{
			GameObject connecting = Session.Find<GameUi_Manager>("GameUi_Manager").game_Gui.connectScreen;
			online.Do("server start");
			// Each row holds the error code sent, the text expected in the native pop-up and the
			// answer given to it. A null text means no pop-up is expected.
			string[][] answers =
			{
				new[] { "ERROR.CODE=1", "Update found!", "NO" },
				new[] { "ERROR.CODE=0", "Server is down", "CLOSED" },
				new[] { "ERROR.CODE=7", null, null },
			};
			foreach (string[] answer in answers)
			{
				online.Do("click main_Gui/playMultiPlayer", "wait 0.5");
				Assert.True(connecting.activeInHierarchy);
				online.Send("SERVER.ALLOW.CONNECTION " + answer[0]);
				if (answer[1] == null)
				{
					// Any other code leaves the attempt waiting.
					Assert.True(connecting.activeInHierarchy);
					Assert.True(NetworkUtils.IsConnected());
					// The connect screen's close button ends this waiting attempt.
					online.Do("click connectScreen/closeConnect_Btn");
				}
				else
				{
					Assert.Contains(answer[1], NativePopUps.Describe());
					online.Do("answer " + answer[2]);
				}
				online.Do("wait 1");
				// The error code is passed as the assertion message, so a failure names its row.
				// Every row must end disconnected, with the connect screen closed, in the main
				// scene.
				Assert.False(connecting.activeInHierarchy, answer[0]);
				Assert.False(NetworkUtils.IsConnected(), answer[0]);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			}

			// Closed before the version check: the late answer reaches nobody.
			online.Do("click main_Gui/playMultiPlayer", "click connectScreen/closeConnect_Btn", "wait 0.5");
			// The allow reply that arrives after the close does not move the client to
			// MultiplayerScene.
			online.Send("SERVER.ALLOW.CONNECTION ERROR.CODE=-1");
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void Job22_OnlineMatchReportsPlayAndEndsAtGameOver()
	{
		using (Online online = new Online())
		{
			// The scenes lack the tagged Chartboost manager: rewarded videos come from Unity Ads, interstitials from AdMob.
			GameObject.FindWithTag("ChartBoost_Manager").tag = "Untagged";
			online.Join("Ann");
			Vector3 start = PlayerPosition();
			// Left-stick drags move the tank and right-stick drags fire. The client must report
			// its position, its info with protection now off, and a bullet fired at 90 degrees.
			online.Do("down joystick 300 300", "drag joystick 400 300", "wait 0.5", "up joystick",
				"down joystick 1600 300", "drag joystick 1700 300", "wait 0.5", "up joystick");
			Assert.NotEqual(start, PlayerPosition());
			Assert.NotNull(LastLog("CLIENT.UPDATE_PLAYER_POSITION"));
			Assert.EndsWith("IS.PROTECTED=false", LastLog("CLIENT.UPDATE_PLAYER_INFO"));
			Assert.Contains("ROTY=90", LastLog("CLIENT.SPAWN_BULLET"));

			// Bob comes into the line of fire on the right, a shape on the left: both hits are reported.
			online.Send(Bob);
			Vector3 at = PlayerPosition();
			// Enemy 7 is placed 4 units to the player's right and shape 50 4 units to the left.
			// The right-stick drag to the right and then to the left fires at 90 degrees and then
			// at 270.
			online.Send("SERVER.UPDATE.ENEMIE_POSITION ENEMY.ID=7 POSX=" + (at.x + 4f) + " POSZ=" + at.z + " ROTY=0");
			online.Send("SERVER.SPAWN.SHAPE SHAPE.ID=50 SHAPE.TYPE=1 POSX=" + (at.x - 4f) + " POSZ=" + at.z);
			online.Do("wait 1", "down joystick 1600 300", "drag joystick 1700 300", "wait 0.5", "drag joystick 1500 300", "wait 0.5", "up joystick");
			string shot = LastLog("CLIENT.SHOOT_ENEMY");
			string hit = LastLog("CLIENT.HIT_SHAPE");
			// Both hits report damage 7. The enemy hit also carries the bullet's direction, whose
			// x must be a fraction written with a leading 0.
			Assert.Matches(@"^CLIENT\.SHOOT_ENEMY ENEMY\.ID=7 DAMAGE=7 BULLET\.ID=\d+ DIR\.X=0\.\d+ DIR\.Z=\S+$", shot);
			Assert.Matches(@"^CLIENT\.HIT_SHAPE SHAPE\.ID=50 DAMAGE=7 BULLET\.ID=\d+$", hit);
			// Token 3 of each hit line is BULLET.ID=n. The spawn line for that bullet must begin
			// with it followed by a space, so BULLET.ID=12 cannot match BULLET.ID=123. Its ROTY
			// ties it to the right-hand or the left-hand shot.
			Assert.Contains(ServerStandIn.Log, line => line.StartsWith("CLIENT.SPAWN_BULLET " + shot.Split(' ')[3] + " ") && line.Contains(" ROTY=90 "));
			Assert.Contains(ServerStandIn.Log, line => line.StartsWith("CLIENT.SPAWN_BULLET " + hit.Split(' ')[3] + " ") && line.Contains(" ROTY=270 "));

			online.Send("SERVER.USER.EARN.EXP EXP=30");
			// 500 damage from enemy 7 kills the player, and the death is reported naming enemy 7.
			// Once the game over shows, the 30 experience earned is kept as the multiplayer best.
			online.Send("SERVER.RECEIVE.DAMAGE SENDER.ID=7 RECEIVER.ID=" + NetworkUtils.localPlayerID + " DAMAGE=500 DIR.X=1 DIR.Z=0");
			Assert.StartsWith("CLIENT.DIED ENEMY.ID=7 EXP=", LastLog("CLIENT.DIED"));
			online.Do("wait 2.5");
			MPUi_Manager ui = GameObject.Find("MPUi_Manager").GetComponent<MPUi_Manager>();
			Assert.True(ui.mpGameOver_Gui.thisPanel.activeSelf);
			Assert.Equal("Best  30", ui.mpGameOver_Gui.bestScore_Txt.text);
			Assert.Equal(30, PlayerPrefs.GetInt("BestScoreMP"));

			// Yes on the video pop-up revives the player. The respawn keeps the same 30 experience
			// and leaves game-over mode.
			online.Do("click mpPopUpVideo_Gui/panel/yes_Button", "wait 1");
			Assert.True(Session.Find<GameController>("GameController").player.gameObject.activeSelf);
			Assert.Contains("EXP=30", LastLog("CLIENT.RESPAWN"));
			Assert.False(GameObject.Find("MessageHandler").GetComponent<MessageHandler>().isGameOverUI);
			// Debug_EarnLevel 14 raises the level far enough for the first class choice, whose
			// slot 0 sends TwinCannon.
			online.Do("call Player UpgradeManager Debug_EarnLevel 14", "wait 0.5", "click upgrade_0", "wait 0.5");
			Assert.Equal("CLIENT.UPGRADE UPGRADE.NAME=TwinCannon", LastLog("CLIENT.UPGRADE"));

			online.Do("down joystick 300 300", "drag joystick 400 300", "up joystick");
			// After a second death, the gem reward button saves 10 gems to Consumables.
			online.Send("SERVER.RECEIVE.DAMAGE SENDER.ID=7 RECEIVER.ID=" + NetworkUtils.localPlayerID + " DAMAGE=500 DIR.X=1 DIR.Z=0");
			online.Do("wait 2.5", "click mpGameOver_Gui/consumables_Btn", "wait 0.5");
			Assert.Equal(10, PlayerPrefs.GetInt("Consumables"));
			// Experience arriving during the game over opens the class choice; a restart at once hides it.
			AllReferencesManager me = Session.Find<GameController>("GameController").playerReferencesManager;
			// The amount is rounded up so the whole-number EXP field is not a fraction short of
			// level 30's total.
			online.Send("SERVER.USER.EARN.EXP EXP=" + (int)System.Math.Ceiling(me.gameController.GetTotalExpForLevel(30) - me.upgradeManager.exp));
			Assert.Equal(30, me.upgradeManager.level);
			online.Do("click mpGameOver_Gui/restart_Btn", "wait 1");
			Assert.Contains("upgradeCanvasGroup alpha=0 (not interactable)", online.Do("show"));
			online.Do("down joystick 300 300", "drag joystick 400 300", "up joystick");
			// A 5000-damage hit ends the round. menu_Btn then leaves the match, so the main scene
			// starts with no connection and no known players, and an offline round still reaches
			// its own game over.
			online.Send("SERVER.RECEIVE.DAMAGE SENDER.ID=7 RECEIVER.ID=" + NetworkUtils.localPlayerID + " DAMAGE=5000 DIR.X=1 DIR.Z=0");
			online.Do("wait 2.5", "click mpGameOver_Gui/menu_Btn", "wait 0.2");
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			Assert.False(NetworkUtils.IsConnected());
			Assert.Empty(NetworkUtils.PlayersInRoom);
			online.Do("click main_Gui/play_Btn", "wait 1", "click aiDifficulty_Gui/ok_Btn", "wait 1", "key O", "wait 3");
			Assert.Contains("panel Canvas/gameOver_Gui", online.Do("show"));
		}
	}

	[Fact]
	public void EachServerCommandReachesItsCall()
	{
		using (Online online = new Online())
		{
			online.Join("Ann");
			online.Send(Bob);
			// The room entry for ID 7 leads to the enemy's object, which is named 7, tagged
			// MultiplayerEnemie and placed at the joined spot.
			GameObject bob = NetworkUtils.PlayersInRoom[7].referencesManager.gameObject;
			Shapes_Manager shapes = Session.Find<Shapes_Manager>("Shapes_Manager");
			Diamonds_Manager diamonds = Session.Find<Diamonds_Manager>("Diamonds_Manager");
			GameUi_Manager gameUi = Session.Find<GameUi_Manager>("GameUi_Manager");
			AllReferencesManager player = Session.Find<GameController>("GameController").playerReferencesManager;
			Assert.True(bob.name == "7" && bob.CompareTag("MultiplayerEnemie") && bob.transform.position == new Vector3(3f, 0f, 3f));
			// Each row pairs one server message with a check of its effect. Rows run in order and
			// build on each other: the bullet disabled in one row was spawned in the row before,
			// and the respawn follows the death. Shapes and diamonds sit at height 2, and the
			// enemy's movement only has to come within 0.5 of its target.
			var table = new List<KeyValuePair<string, Func<bool>>>
			{
				new KeyValuePair<string, Func<bool>>("SERVER.UPDATE.ENEMIE_POSITION ENEMY.ID=7 POSX=5 POSZ=6 ROTY=180", () => Vector3.Distance(bob.transform.position, new Vector3(5f, 2f, 6f)) < 0.5f),
				new KeyValuePair<string, Func<bool>>("SERVER.UPDATE.ENEMIE_INFO ENEMY.ID=7 HEALTH.PERCENT=0.5 EXP=40 IS.PROTECTED=false", () => bob.GetComponent<MultiplayerEnemyMovement>().infoText.text == "Bob (40)"),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.UPGRADE ENEMY.ID=7 UPGRADE.NAME=TwinCannon", () => bob.transform.Find("Mesh/Upgrades/TwinCannon").gameObject.activeSelf && !bob.transform.Find("Mesh/Upgrades/SimpleCannon").gameObject.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.BUFF ENEMY.ID=7 BUFF.ID=1", () => bob.GetComponent<UpgradeManager>().buffHealth.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.SPAWN.BULLET OWNER.ID=7 BULLET.ID=7001 POSX=5 POSZ=6 ROTY=0 SPEED=10 SCALE=1", () => OnlineBullet(7001) != null && OnlineBullet(7001).gameObject.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.DISABLE.BULLET BULLET.ID=7001", () => !OnlineBullet(7001).gameObject.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.SPAWN.MOB ENEMY.ID=7 MOB.ID=7500 MOB.TYPE=1 POSX=1 POSZ=0", () => bob.transform.Find("Mobs/7500") != null && bob.transform.Find("Mobs/7500").gameObject.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.UPDATE.MOB.TARGET ENEMY.ID=7 POSX=0 POSZ=-8 SPEED=10", () => bob.GetComponent<MobGeneratingManager_Multiplayer>().isShooting),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.STOP.SHOOTING.MOBS ENEMY.ID=7", () => !bob.GetComponent<MobGeneratingManager_Multiplayer>().isShooting),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.DIED ENEMY.ID=7 OWNER.ID=1", () => !bob.activeSelf),
				new KeyValuePair<string, Func<bool>>("SERVER.ENEMY.RESPAWN ENEMY.ID=7 POSX=1 POSZ=1 ROTY=0 EXP=0 UPGRADE.NAME= BUFF.ID=-1", () => bob.activeSelf && bob.transform.position == new Vector3(1f, 0f, 1f)),
				new KeyValuePair<string, Func<bool>>("SERVER.SPAWN.SHAPE SHAPE.ID=50 SHAPE.TYPE=1 POSX=9 POSZ=9", () => shapes.MPShapesTakeDamage["50"].transform.parent.name == "Pyramids Parent" && shapes.MPShapesTakeDamage["50"].transform.position == new Vector3(9f, 2f, 9f)),
				new KeyValuePair<string, Func<bool>>("SERVER.CHANGE.SHAPE.HEALTH SHAPE.ID=50 HEALTH.PERCENT=0.5", () => shapes.MPShapesTakeDamage["50"].healthBar.localScale.x == 0.5f),
				new KeyValuePair<string, Func<bool>>("SERVER.CHANGE.SHAPE SHAPE.ID=50 POSX=-9 POSZ=9", () => shapes.MPShapesTakeDamage["50"].transform.position == new Vector3(-9f, 2f, 9f)),
				new KeyValuePair<string, Func<bool>>("SERVER.SPAWN.DIAMONDS DIAMOND.ID=60 POSX=4 POSZ=4", () => diamonds.MPDiamondsLogic["60"].transform.position == new Vector3(4f, 2f, 4f)),
				new KeyValuePair<string, Func<bool>>("SERVER.CHANGE.DIAMOND DIAMOND.ID=60 POSX=-4 POSZ=4", () => diamonds.MPDiamondsLogic["60"].transform.position == new Vector3(-4f, 2f, 4f)),
				new KeyValuePair<string, Func<bool>>("SERVER.USER.GOT.DIAMOND", () => gameUi.Consumables == 1),
				new KeyValuePair<string, Func<bool>>("SERVER.USER.EARN.EXP EXP=30", () => player.upgradeManager.exp == 30f),
			};
			foreach (KeyValuePair<string, Func<bool>> row in table)
			{
				// Each message gets a second of frames, and its text is the assertion label.
				online.Do("server send " + row.Key, "wait 1");
				Assert.True(row.Value(), row.Key);
			}

			online.Do("server leave 7", "wait 0.2");
			// Unity's overloaded equality makes a destroyed object compare equal to null, so this
			// checks that the enemy's object was destroyed when it left.
			Assert.True(bob == null);
			Assert.False(NetworkUtils.PlayersInRoom.ContainsKey(7));
			online.Do("wait 3");
			// Three more seconds of frames pass before the latency label is read.
			Assert.Equal("0ms", GameObject.Find("MessageHandler").GetComponent<MessageHandler>().latencyText.text);
		}
	}

	[Fact]
	public void MessagesAboutTheLocalPlayerAreSkipped()
	{
		using (Online online = new Online())
		{
			online.Join("Ann");
			AllReferencesManager player = Session.Find<GameController>("GameController").playerReferencesManager;
			Vector3 at = player.thisTr.position;
			string me = "ENEMY.ID=" + NetworkUtils.localPlayerID;
			// Every message here names the local player's own ID. None may add a remote player,
			// move the local tank, spawn a bullet or throw.
			online.Send("SERVER.USER.JOINED " + me + " NAME=Ann POSX=3 POSZ=3 ROTY=90 HEALTH.PERCENT=1 EXP=10 IS.PROTECTED=false UPGRADE.NAME= BUFF.ID=-1 BODY.NAME=Red STARS=2");
			online.Send("SERVER.UPDATE.ENEMIE_POSITION " + me + " POSX=5 POSZ=6 ROTY=180");
			online.Send("SERVER.ENEMY.RESPAWN " + me + " POSX=1 POSZ=1 ROTY=0 EXP=0 UPGRADE.NAME= BUFF.ID=-1");
			online.Send("SERVER.SPAWN.BULLET OWNER.ID=" + NetworkUtils.localPlayerID + " BULLET.ID=1900 POSX=5 POSZ=6 ROTY=0 SPEED=10 SCALE=1");
			Assert.Empty(NetworkUtils.PlayersInRoom);
			Assert.Null(GameObject.Find(NetworkUtils.localPlayerID + ""));
			Assert.Equal(at, player.thisTr.position);
			Assert.Null(OnlineBullet(1900));
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void MissingKeysAreReadAsTheirDefaults()
	{
		using (Online online = new Online())
		{
			online.Join("Ann");
			// No HEALTH.PERCENT: 0, so the player arrives dead; no SHAPE.TYPE: 0, a cube; no POSX/POSZ: 0.
			online.Send("SERVER.USER.JOINED ENEMY.ID=7 NAME=Bob POSX=3 POSZ=3 UPGRADE.NAME= BUFF.ID=-1 BODY.NAME=Red");
			Assert.False(NetworkUtils.PlayersInRoom[7].referencesManager.gameObject.activeSelf);
			online.Send("SERVER.SPAWN.SHAPE SHAPE.ID=51");
			Shapes_Manager shapes = Session.Find<Shapes_Manager>("Shapes_Manager");
			Assert.Equal("Cubes Parent", shapes.MPShapesTakeDamage["51"].transform.parent.name);
			Assert.Equal(new Vector3(0f, 2f, 0f), shapes.MPShapesTakeDamage["51"].transform.position);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void ConnectionLostEndsTheSessionAndTheNextStartsClean()
	{
		using (Online online = new Online())
		{
			online.Join("Ann");
			online.Send(Bob);
			// Stopping the server drops the connection. The client returns to the main scene and
			// clears its room and its player list.
			online.Do("server stop", "wait 0.2");
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			Assert.False(NetworkUtils.IsConnected());
			Assert.Null(NetworkUtils.connectedRoom);
			Assert.Empty(NetworkUtils.PlayersInRoom);

			// Joining again finds no players left over from the earlier connection and sends a
			// fresh join.
			online.Join("Ann");
			Assert.Empty(NetworkUtils.PlayersInRoom);
			Assert.StartsWith("CLIENT.JOINED NAME=Ann", LastLog("CLIENT.JOINED"));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
