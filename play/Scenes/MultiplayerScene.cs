using TMPro;
using UnityEngine;
using UnityEngine.UI;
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
		shared.shapes_Manager.MPCube = Prefab(MainScene.Shape(Shapes.Cube, true));
		shared.shapes_Manager.MPPyramid = Prefab(MainScene.Shape(Shapes.Pyramid, true));
		shared.shapes_Manager.MPIcoSphere = Prefab(MainScene.Shape(Shapes.IcoSphere, true));
		shared.diamonds_Manager.MPDiamond = Prefab(MainScene.Diamond(true));

		// The other players' bullets (named 1, 2, ... and given the server's bullet ids when fired).
		MultiplayerBulletPoolManager bulletPool = Make.Obj("MultiplayerBulletPoolManager").AddComponent<MultiplayerBulletPoolManager>();
		bulletPool.gameController = shared.gameController;
		bulletPool.item = Prefab(OnlineBullet());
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
		controller.enemy = Prefab(MainScene.Tank("OnlineTank", MainScene.TankRole.Online, null).gameObject);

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
		mpUi_Manager.gameValues_Manager = shared.gameValues_Manager;
		mpUi_Manager.gameUi_Manager = shared.gameUi_Manager;
		mpUi_Manager.gameController = shared.gameController;
		mpUi_Manager.playerPrefs_Players = shared.playerPrefs_Players;
		mpUi_Manager.packagesManager = shared.packagesManager;
		mpUi_Manager.audio_Manager = shared.audio_Manager;
		mpUi_Manager.smoothCameraFollow = shared.smoothCameraFollow;
		mpUi_Manager.shareManager = shared.shareManager;
		mpUi_Manager.messageHandler = messageHandler;
		Menus(mpUi_Manager, canvas);
	}

	static GameObject Prefab(GameObject root)
	{
		EngineHost.MakePrefab(root);
		return root;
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
		MPGameOver_Gui gameOver = new MPGameOver_Gui();
		GameObject gameOverPanel = Make.Ui("mpGameOver_Gui", canvas, 1920f, 1080f);
		gameOver.thisPanel = gameOverPanel;
		gameOver.thisRect = (RectTransform)gameOverPanel.transform;
		gameOver.thisCanvasGroup = gameOverPanel.AddComponent<CanvasGroup>();
		gameOver.revive_Btn = Make.Ui<Button>("revive_Btn", gameOverPanel.transform);
		gameOver.revive_Btn.gameObject.AddComponent<CanvasGroup>();
		gameOver.consumables_Btn = Make.Ui<Button>("consumables_Btn", gameOverPanel.transform);
		gameOver.consumables_Btn.gameObject.AddComponent<CanvasGroup>();
		gameOver.alphaAdButtons = 0.5f;
		gameOver.finalReward = 10;
		Make.Fill(gameOver, gameOverPanel.transform);
		gameOver.HighScore.SetActive(false);
		gameOverPanel.SetActive(false);
		ui.mpGameOver_Gui = gameOver;

		PopUpVideo_Gui popUp = new PopUpVideo_Gui();
		GameObject popUpParent = Make.Ui("mpPopUpVideo_Gui", canvas, 1920f, 1080f);
		popUp.parent = popUpParent;
		popUp.parent_Image = popUpParent.AddComponent<Image>();
		popUp.panel = Make.Ui("panel", popUpParent.transform, 800f, 500f);
		Make.Fill(popUp, popUp.panel.transform);
		popUpParent.SetActive(false);
		ui.mpPopUpVideo_Gui = popUp;

		ui.animation_Gui = (Animation_Gui)Make.Panel(typeof(Animation_Gui), "animation_Gui", canvas);
		ui.animation_Gui.thisPanel.SetActive(false);
		ui.loading_Gui = (Loading_Gui)Make.Panel(typeof(Loading_Gui), "loading_Gui", canvas);
		ui.loading_Gui.Loading_Delay = 0.1f;
		ui.loading_Gui.thisPanel.SetActive(false);
	}
}
