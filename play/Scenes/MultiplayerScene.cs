using TMPro;
using UnityEngine;
using Make = Build;

/// <summary>
/// The online scene, built in code as the scripts expect it: the managers both scenes share (from MainScene), the
/// online prefabs (remote tank, remote bullet, shapes and diamond), MultiplayerBulletPoolManager, MultiplayerController
/// (tag MultiplayerController), MessageHandler and MPUi_Manager (found by its object name).
/// </summary>
public static class MultiplayerScene
{
	public static void Build()
	{
		// The ad managers outlive scene loads; the ones MainScene made are kept.
		MainScene.Services();

		Transform canvas = MainScene.Canvas();
		MainScene.Shared shared = MainScene.Common(canvas);

		// Online shapes and diamonds arrive from the server (SERVER.SPAWN.SHAPE, SERVER.SPAWN.DIAMONDS).
		shared.shapes_Manager.MPCube = MainScene.Prefab(MainScene.Shape(Shapes.Cube, true));
		shared.shapes_Manager.MPPyramid = MainScene.Prefab(MainScene.Shape(Shapes.Pyramid, true));
		shared.shapes_Manager.MPIcoSphere = MainScene.Prefab(MainScene.Shape(Shapes.IcoSphere, true));
		shared.diamonds_Manager.MPDiamond = MainScene.Prefab(MainScene.Diamond(true));

		// The other players' bullets (named 1, 2, ... and given the server's bullet ids when fired).
		MultiplayerBulletPoolManager bulletPool = Make.Obj("MultiplayerBulletPoolManager").AddComponent<MultiplayerBulletPoolManager>();
		bulletPool.gameController = shared.gameController;
		bulletPool.item = MainScene.Prefab(OnlineBullet());
		bulletPool.startNumber = 30;

		MultiplayerController controller = Make.Obj("MultiplayerController", null, "MultiplayerController").AddComponent<MultiplayerController>();
		controller.shapesManager = shared.shapes_Manager;
		controller.audioManager = shared.audio_Manager;
		controller.gameUi_Manager = shared.gameUi_Manager;
		controller.diamondsManager = shared.diamonds_Manager;
		controller.gc = shared.gameController;
		controller.multiplayerBulletPoolManager = bulletPool;
		controller.particles_Manager = shared.particles_Manager;
		// The other players' tank (its name becomes the player's id when the server adds one).
		controller.enemy = MainScene.Prefab(MainScene.Tank("OnlineTank", MainScene.TankRole.Online).gameObject);

		MessageHandler messageHandler = Make.Obj("MessageHandler").AddComponent<MessageHandler>();
		messageHandler.mc = controller;
		messageHandler.gc = shared.gameController;
		// The latency label sits on the HUD.
		Transform hud = shared.gameUi_Manager.game_Gui.thisPanel.transform;
		TextMeshProUGUI latency = Make.Ui<TextMeshProUGUI>("latencyText", hud, 200f, 40f);
		latency.transform.localPosition = new Vector3(-850f, 500f, 0f);
		latency.text = "";
		messageHandler.latencyText = latency;

		GameObject mpUi = Make.Obj("MPUi_Manager");
		MPUi_Manager mpUi_Manager = mpUi.AddComponent<MPUi_Manager>();
		messageHandler.mpuimanager = mpUi_Manager;
		shared.Serve(mpUi_Manager);
		mpUi_Manager.messageHandler = messageHandler;
		Menus(mpUi_Manager, canvas);
	}

	/// <summary>
	/// The other players' bullet (tag MultiplayerBullet): a trigger that the local bullets hit, flown by
	/// BulletMovement_Multiplayer. It has no hit logic of its own (no BulletLogic, which needs an owner): the server
	/// decides what it hits.
	/// </summary>
	static GameObject OnlineBullet()
	{
		GameObject bullet = Make.Obj("MultiplayerBullet", null, "MultiplayerBullet");
		bullet.AddComponent<BoxCollider>().isTrigger = true;
		bullet.AddComponent<Rigidbody>().isKinematic = true;
		BulletMovement movement = bullet.AddComponent<BulletMovement>();
		bullet.AddComponent<BulletMovement_Multiplayer>().bulletMovement = movement;
		Make.Obj("Sprite", bullet.transform).AddComponent<SpriteRenderer>();
		bullet.SetActive(false);
		return bullet;
	}

	/// <summary>
	/// The online game over, the video pop-up, the animation overlay and the loading screen, each panel's controls
	/// under its root (named after the panel's field). All start hidden; the round's HUD is MainScene's.
	/// </summary>
	static void Menus(MPUi_Manager ui, Transform canvas)
	{
		MPGameOver_Gui gameOver = MainScene.GameOver<MPGameOver_Gui>("mpGameOver_Gui", canvas);
		gameOver.HighScore.SetActive(false);
		gameOver.thisPanel.SetActive(false);
		ui.mpGameOver_Gui = gameOver;

		ui.mpPopUpVideo_Gui = MainScene.PopUpVideo("mpPopUpVideo_Gui", canvas);

		ui.animation_Gui = (Animation_Gui)Make.Panel(typeof(Animation_Gui), "animation_Gui", canvas);
		ui.animation_Gui.thisPanel.SetActive(false);
		ui.loading_Gui = (Loading_Gui)Make.Panel(typeof(Loading_Gui), "loading_Gui", canvas);
		ui.loading_Gui.Loading_Delay = 0.1f;
		ui.loading_Gui.thisPanel.SetActive(false);
	}
}
