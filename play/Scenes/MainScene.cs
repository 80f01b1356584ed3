using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

/// <summary>
/// The single-player scene, built in code as the scripts expect it: the tagged managers, the menus, the HUD, the
/// player tank, the AI tanks and the prefabs. The pieces that MultiplayerScene shares are public.
/// </summary>
public static class MainScene
{
	public const int ShapeLayer = 8;
	public const int TankLayer = 9;
	public const int DiamondLayer = 10;

	public enum TankRole
	{
		Player,
		AI,
		Online
	}

	/// <summary>
	/// The objects that both scenes hold, created by Common.
	/// </summary>
	public class Shared
	{
		public PackagesManager packagesManager;
		public PlayerPrefs_Players playerPrefs_Players;
		public Audio_Manager audio_Manager;
		public SmoothCameraFollow smoothCameraFollow;
		public GameValues_Manager gameValues_Manager;
		public Particles_Manager particles_Manager;
		public GameUi_Manager gameUi_Manager;
		public AllReferencesManager player;
		public GameController gameController;
		public BulletPoolManager bulletPoolManager;
		public Shapes_Manager shapes_Manager;
		public Diamonds_Manager diamonds_Manager;
		public ShareManager shareManager;

		/// <summary>
		/// Gives a menu manager (Ui_Manager, or MPUi_Manager with the same fields) the shared managers it uses.
		/// </summary>
		public void Serve(dynamic ui)
		{
			ui.gameValues_Manager = gameValues_Manager;
			ui.gameUi_Manager = gameUi_Manager;
			ui.gameController = gameController;
			ui.playerPrefs_Players = playerPrefs_Players;
			ui.packagesManager = packagesManager;
			ui.audio_Manager = audio_Manager;
			ui.smoothCameraFollow = smoothCameraFollow;
			ui.shareManager = shareManager;
		}
	}

	/// <summary>
	/// The skins: Classic, Legendary (Stylish), Hats (Awesome). The first one is the default and is owned.
	/// </summary>
	static readonly string[][] Skins = new string[][]
	{
		new string[] { "Blue", "Red", "Green", "Yellow" },
		new string[] { "Gold", "Ball", "Camo" },
		new string[] { "Pirate", "Crown", "Cowboy" }
	};
	static readonly int[][] Prices = new int[][]
	{
		new int[] { 0, 100, 150, 200 },
		new int[] { 500, 800, 600 },
		new int[] { 300, 600, 400 }
	};
	/// <summary>
	/// The skin whose hat carries the parrot.
	/// </summary>
	const string ParrotSkin = "Pirate";

	/// <summary>
	/// The class tree: name, parent, title, cannons (0 = a mob-generating class), mob type. Three evolutions, at
	/// levels 15, 30 and 45; every class below the third evolution has children.
	/// </summary>
	struct ClassRow
	{
		public string name, parent, title;
		public int cannons;
		public MobType mob;
		public ClassRow(string name, string parent, string title, int cannons, MobType mob = MobType.TRIANGLE)
		{
			this.name = name;
			this.parent = parent;
			this.title = title;
			this.cannons = cannons;
			this.mob = mob;
		}
	}

	static readonly ClassRow[] Classes = new ClassRow[]
	{
		new ClassRow("SimpleCannon", "", "Simple Cannon", 1),
		new ClassRow("TwinCannon", "SimpleCannon", "Twin", 2),
		new ClassRow("SniperCannon", "SimpleCannon", "Sniper", 1),
		new ClassRow("MachineGun", "SimpleCannon", "Machine Gun", 1),
		new ClassRow("Spawner", "SimpleCannon", "Spawner", 0, MobType.TRIANGLE),
		new ClassRow("TripleCannon", "TwinCannon", "Triple", 3),
		new ClassRow("QuadCannon", "TwinCannon", "Quad", 4),
		new ClassRow("Assassin", "SniperCannon", "Assassin", 1),
		new ClassRow("Hunter", "SniperCannon", "Hunter", 2),
		new ClassRow("Destroyer", "MachineGun", "Destroyer", 1),
		new ClassRow("Gunner", "MachineGun", "Gunner", 4),
		new ClassRow("Overseer", "Spawner", "Overseer", 0, MobType.SQUARE),
		new ClassRow("Factory", "Spawner", "Factory", 0, MobType.TRIANGLE),
		new ClassRow("PentaCannon", "TripleCannon", "Penta", 5),
		new ClassRow("Triplet", "TripleCannon", "Triplet", 3),
		new ClassRow("OctoCannon", "QuadCannon", "Octo", 8),
		new ClassRow("Ranger", "Assassin", "Ranger", 1),
		new ClassRow("Predator", "Hunter", "Predator", 3),
		new ClassRow("Annihilator", "Destroyer", "Annihilator", 1),
		new ClassRow("Streamliner", "Gunner", "Streamliner", 2),
		new ClassRow("Overlord", "Overseer", "Overlord", 0, MobType.SQUARE),
		new ClassRow("Necromancer", "Factory", "Necromancer", 0, MobType.SQUARE)
	};

	static BaseUpgrade[] classTree;

	public static void Build()
	{
		ALManager alManager = Keep<ALManager>("ALManager", "ALManager");
		Services();
		ServerTest serverTest = Keep<ServerTest>("ServerTest", null);
		serverTest.TestMode = true;

		Transform canvas = Canvas();
		Shared shared = Common(canvas);

		GameObject ui = Make.Obj("Ui_Manager", null, "Ui_Manager");
		Ui_Manager ui_Manager = ui.AddComponent<Ui_Manager>();
		InAppManager inAppManager = Make.Obj("InAppManager").AddComponent<InAppManager>();
		ConnectionScreen connectionScreen = Make.Obj("ConnectionScreen").AddComponent<ConnectionScreen>();
		connectionScreen.version = "1.0";
		connectionScreen.packagesManager = shared.packagesManager;
		connectionScreen.gameUi_Manager = shared.gameUi_Manager;
		shared.gameUi_Manager.connectionScreen = connectionScreen;

		ui_Manager.alManager = alManager;
		ui_Manager.inAppManager = inAppManager;
		shared.Serve(ui_Manager);
		ui_Manager.connectionScreen = connectionScreen;
		Menus(ui_Manager, canvas, shared);
		connectionScreen.input = ui_Manager.main_Gui.playerNameInput;

		// The screen-clamped label over the player (Test). It prints its position every frame, so it is off until
		// something switches it on.
		GameObject label = Make.Ui("clampedLabel", canvas, 120f, 40f);
		label.AddComponent<TextMeshProUGUI>().text = "You";
		label.AddComponent<Test>().targetTr = shared.player.transform;
		label.SetActive(false);

		// Last, so that every manager is awake when the AI tanks are made and placed.
		AIEnemies_Manager aiEnemies_Manager = Make.Obj("AIEnemies_Manager", null, "AIEnemies_Manager").AddComponent<AIEnemies_Manager>();
		aiEnemies_Manager.gameController = shared.gameController;
		aiEnemies_Manager.gameValues_Manager = shared.gameValues_Manager;
		aiEnemies_Manager.playerPrefs_Players = shared.playerPrefs_Players;
		aiEnemies_Manager.Enemy = Prefab(Tank("Enemy", TankRole.AI).gameObject);
		aiEnemies_Manager.enemyNumber = 10;
		aiEnemies_Manager.minSpawnEnemyDistance = 20f;
		aiEnemies_Manager.possibilityBodies = 0.3f;
		aiEnemies_Manager.EnemiesColor = new Color32[]
		{
			new Color32(230, 80, 80, 255),
			new Color32(80, 160, 230, 255),
			new Color32(120, 200, 90, 255),
			new Color32(200, 120, 220, 255)
		};
	}

	/// <summary>
	/// The ad managers (tags ChartBoost_Manager, UnityAds_Manager, Admob_Manager). They outlive scene loads, so a
	/// scene made again keeps the ones it has.
	/// </summary>
	public static void Services()
	{
		Keep<Chartboost_Manager>("Chartboost_Manager", "ChartBoost_Manager");
		Keep<UnityAds_Manager>("UnityAds_Manager", "UnityAds_Manager");
		Keep<Admob_Manager>("Admob_Manager", "Admob_Manager");
	}

	static T Keep<T>(string name, string tag) where T : Component
	{
		T kept = Object.FindObjectOfType<T>();
		if (kept != null)
		{
			return kept;
		}
		return Make.Obj(name, null, tag).AddComponent<T>();
	}

	/// <summary>
	/// The screen: a 1920x1080 root RectTransform that every panel hangs under.
	/// </summary>
	public static Transform Canvas()
	{
		GameObject canvas = Make.Ui("Canvas", null, 1920f, 1080f);
		canvas.AddComponent<UnityEngine.Canvas>();
		return canvas.transform;
	}

	/// <summary>
	/// What both scenes hold, in the order their Awakes need: store and skins, audio, camera, level, particles, HUD,
	/// the player tank, GameController (it hides the player), the bullet pool, shapes, diamonds, sharing and the
	/// follow marker.
	/// </summary>
	public static Shared Common(Transform canvas)
	{
		Shared shared = new Shared();

		shared.packagesManager = Make.Obj("PackagesManager").AddComponent<PackagesManager>();
		shared.packagesManager.whichStore = App_Stores.Google;
		shared.playerPrefs_Players = Skinbook();

		GameObject audio = Make.Obj("Audio_Manager", null, "Audio_Manager");
		shared.audio_Manager = audio.AddComponent<Audio_Manager>();
		shared.audio_Manager.backgroundMusicVolume = 0.5f;
		Make.Fill(shared.audio_Manager, audio.transform);

		shared.smoothCameraFollow = MainCamera();

		GameObject level = Make.Obj("Level");
		GameObject floor = Make.Obj("Floor", level.transform);
		floor.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		floor.AddComponent<MeshRenderer>();
		MaterialAnimation scrolling = floor.AddComponent<MaterialAnimation>();
		scrolling.duration = 1f;
		scrolling.offset = new Vector2(0.1f, 0.1f);

		GameObject values = Make.Obj("GameValues_Manager", null, "GameValues_Manager");
		shared.gameValues_Manager = values.AddComponent<GameValues_Manager>();
		shared.gameValues_Manager.floor = floor.transform;
		shared.gameValues_Manager.wall = Wall();
		shared.gameValues_Manager.floorSize = 100f;
		shared.gameValues_Manager.heightSpawn = 2f;
		shared.gameValues_Manager.spawnMask = (1 << ShapeLayer) | (1 << TankLayer) | (1 << DiamondLayer);

		shared.particles_Manager = Particles();

		GameObject gameUi = Make.Obj("GameUi_Manager", null, "GameUi_Manager");
		shared.gameUi_Manager = gameUi.AddComponent<GameUi_Manager>();
		shared.gameUi_Manager.packagesManager = shared.packagesManager;
		shared.gameUi_Manager.audio_Manager = shared.audio_Manager;
		Hud(shared.gameUi_Manager, canvas);

		classTree = ClassTree();
		shared.player = Tank("Player", TankRole.Player);

		GameObject controller = Make.Obj("GameController", null, "GameController");
		shared.gameController = controller.AddComponent<GameController>();
		shared.gameUi_Manager.gameController = shared.gameController;
		shared.gameController.baseUpgrades = classTree;
		shared.gameController.buffs = Buffs();
		shared.gameController.playersTexts = Board(canvas);
		shared.gameController.shootY = 2f;
		shared.gameController.huntDistance = 20f;
		shared.gameController.shapeDistance = 10f;
		shared.gameController.shapesLayer = (1 << ShapeLayer) | (1 << TankLayer);
		shared.gameController.player = shared.player.transform;
		shared.gameController.playerReferencesManager = shared.player;

		GameObject pool = Make.Obj("BulletPoolManager", null, "BulletPoolManager");
		shared.bulletPoolManager = pool.AddComponent<BulletPoolManager>();
		shared.bulletPoolManager.gameController = shared.gameController;
		shared.bulletPoolManager.item = Prefab(Bullet());
		shared.bulletPoolManager.startNumber = 30;

		GameObject shapes = Make.Obj("Shapes_Manager", null, "Shapes_Manager");
		shared.shapes_Manager = shapes.AddComponent<Shapes_Manager>();
		shared.shapes_Manager.Cube = Prefab(Shape(Shapes.Cube));
		shared.shapes_Manager.Pyramid = Prefab(Shape(Shapes.Pyramid));
		shared.shapes_Manager.IcoSphere = Prefab(Shape(Shapes.IcoSphere));
		shared.shapes_Manager.startShapes = 40;

		GameObject diamonds = Make.Obj("Diamonds_Manager", null, "Diamonds_Manager");
		shared.diamonds_Manager = diamonds.AddComponent<Diamonds_Manager>();
		shared.diamonds_Manager.Diamond = Prefab(Diamond());
		shared.diamonds_Manager.startDiamond = 10;

		shared.shareManager = Make.Obj("ShareManager").AddComponent<ShareManager>();
		shared.shareManager.packagesManager = shared.packagesManager;

		// The marker under the player (TargetFollow).
		GameObject marker = Make.Obj("PlayerMarker");
		marker.transform.position = new Vector3(0f, 0.1f, 0f);
		marker.AddComponent<SpriteRenderer>();
		marker.AddComponent<TargetFollow>().target = shared.player.transform;

		return shared;
	}

	/// <summary>
	/// Makes root a prefab (kept out of the scene, cloned by Instantiate) and returns it.
	/// </summary>
	public static GameObject Prefab(GameObject root)
	{
		EngineHost.MakePrefab(root);
		return root;
	}

	/// <summary>
	/// The catalogue of skins (PlayerPrefs_Players), a few per category.
	/// </summary>
	static PlayerPrefs_Players Skinbook()
	{
		PlayerPrefs_Players players = Make.Obj("PlayerPrefs_Players").AddComponent<PlayerPrefs_Players>();
		players.Players_SetUp = SkinRow(0);
		players.PlayersLegendary_SetUp = SkinRow(1);
		players.PlayersHats_SetUp = SkinRow(2);
		return players;
	}

	static PlayersSetUp[] SkinRow(int category)
	{
		PlayersSetUp[] row = new PlayersSetUp[Skins[category].Length];
		for (int i = 0; i < row.Length; i++)
		{
			PlayersSetUp skin = new PlayersSetUp();
			skin.columnName = Skins[category][i];
			skin.price = Prices[category][i];
			skin.status = category == 0 && i == 0 ? "unlocked" : "locked";
			skin.shopSprite = Make.Blank<Sprite>(skin.columnName);
			// Every skin turns as a whole tank: the cannons lie in the tilted Upgrades plane, and only turning the
			// Mesh (TANK_FULL) keeps their barrels level; CANNON and ROLLING turn Upgrades itself.
			skin.rotateType = RotateType.TANK_FULL;
			row[i] = skin;
		}
		return row;
	}

	static IEnumerable<string> AllSkins()
	{
		foreach (string[] category in Skins)
		{
			foreach (string skin in category)
			{
				yield return skin;
			}
		}
	}

	static SmoothCameraFollow MainCamera()
	{
		GameObject go = Make.Obj("Main Camera", null, "MainCamera");
		go.transform.position = new Vector3(0f, 40f, 0f);
		go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 17.5f;
		SmoothCameraFollow follow = go.AddComponent<SmoothCameraFollow>();
		follow.offset = 1f;
		follow.smoothLerp = 5f;
		return follow;
	}

	/// <summary>
	/// The wall prefab: GameValues_Manager makes four of it and shows one quad on each.
	/// </summary>
	static GameObject Wall()
	{
		GameObject wall = Make.Obj("wall");
		foreach (string side in new string[] { "Quad_Left", "Quad_Right", "Quad_Top", "Quad_Bottom" })
		{
			GameObject quad = Make.Obj(side, wall.transform);
			quad.AddComponent<MeshRenderer>();
			quad.SetActive(false);
		}
		return Prefab(wall);
	}

	static Particles_Manager Particles()
	{
		GameObject go = Make.Obj("Particles_Manager", null, "Particles_Manager");
		Particles_Manager particles = go.AddComponent<Particles_Manager>();
		particles.LoseParticles = ParticleSet("LoseParticle", go.transform);
		particles.ShapeParticles = ParticleSet("ShapeParticle", go.transform);
		particles.DiamondParticles = ParticleSet("DiamondParticle", go.transform);
		return particles;
	}

	static GameObject[] ParticleSet(string name, Transform parent)
	{
		GameObject[] set = new GameObject[5];
		for (int i = 0; i < set.Length; i++)
		{
			set[i] = Make.Obj(name + "_" + i, parent);
			set[i].AddComponent<ParticleSystem>();
		}
		return set;
	}

	static TextMeshProUGUI Text(string name, Transform parent, string text = "")
	{
		TextMeshProUGUI tmp = Make.Ui<TextMeshProUGUI>(name, parent);
		tmp.text = text;
		return tmp;
	}

	/// <summary>
	/// A button whose first child holds its text, as the upgrade, buff and tutorial buttons need.
	/// </summary>
	static GameObject TextButton(string name, Transform parent, float width, float height)
	{
		Button button = Make.Ui<Button>(name, parent, width, height);
		Text("Text", button.transform);
		return button.gameObject;
	}

	/// <summary>
	/// The in-round HUD (Game_Gui): stat panel with the eight bars and their press buttons, class and buff choice
	/// buttons, health and exp, stars, texts, the two sticks, and the connect screen.
	/// </summary>
	public static void Hud(GameUi_Manager gameUi_Manager, Transform canvas)
	{
		Game_Gui hud = new Game_Gui();
		GameObject panel = Make.Ui("game_Gui", canvas, 1920f, 1080f);
		hud.thisPanel = panel;
		hud.thisCanvasGroup = panel.AddComponent<CanvasGroup>();
		hud.rateLevel = 10;

		// The sticks first, so that the buttons drawn after them are above them.
		Joystick joystick = Make.Ui<Joystick>("joystick", panel.transform, 1920f, 1080f);
		Make.Fill(joystick, joystick.transform);
		Make.Fill(joystick.joystickMovement, joystick.joystickMovement.transform);
		Make.Fill(joystick.joystickShoot, joystick.joystickShoot.transform);
		hud.joystick = joystick;

		GameObject connect = Make.Ui("connectScreen", canvas, 1920f, 1080f);
		hud.connectScreen = connect;
		Text("connectingText", connect.transform, "Connecting...");
		hud.closeConnect_Btn = Make.Ui<Button>("closeConnect_Btn", connect.transform);
		connect.SetActive(false);

		RectTransform levelUp = (RectTransform)Make.Ui("levelUpPanelRect", panel.transform, 500f, 400f).transform;
		levelUp.localPosition = new Vector3(-700f, 400f, 0f);
		hud.levelUpPanelRect = levelUp;
		string[] stats = { "maxHealth", "healthRegen", "movementSpeed", "bodyDamage", "bulletDamage", "reload", "bulletSpeed", "penetration" };
		UpgradeType[] types = { UpgradeType.MAX_HEALTH, UpgradeType.HEALTH_REGEN, UpgradeType.MOVEMENT_SPEED, UpgradeType.BODY_DAMAGE, UpgradeType.BULLET_DAMAGE, UpgradeType.RELOAD, UpgradeType.BULLET_SPEED, UpgradeType.PENETRATION };
		Button[] buttons = new Button[stats.Length];
		Slider[] bars = new Slider[stats.Length];
		for (int i = 0; i < stats.Length; i++)
		{
			bars[i] = Make.Ui<Slider>(stats[i] + "Bar", levelUp, 300f, 30f);
			bars[i].maxValue = 10f;
			bars[i].transform.localPosition = new Vector3(-50f, 160f - 45f * i, 0f);
			buttons[i] = Make.Ui<Button>(stats[i] + "Button", levelUp, 40f, 40f);
			buttons[i].transform.localPosition = new Vector3(150f, 160f - 45f * i, 0f);
			buttons[i].gameObject.AddComponent<ClickableButton>().type = types[i];
		}
		hud.maxHealthBar = bars[0];
		hud.healthRegenBar = bars[1];
		hud.movementSpeedBar = bars[2];
		hud.bodyDamageBar = bars[3];
		hud.bulletDamageBar = bars[4];
		hud.reloadBar = bars[5];
		hud.bulletSpeedBar = bars[6];
		hud.penetrationBar = bars[7];
		hud.maxHealthButton = buttons[0];
		hud.healthRegenButton = buttons[1];
		hud.movementSpeedButton = buttons[2];
		hud.bodyDamageButton = buttons[3];
		hud.bulletDamageButton = buttons[4];
		hud.reloadButton = buttons[5];
		hud.bulletSpeedButton = buttons[6];
		hud.penetrationButton = buttons[7];
		hud.upgradesLeftText = Text("upgradesLeftText", levelUp, "0");

		GameObject choices = Make.Ui("upgradeCanvasGroup", panel.transform, 1000f, 250f);
		choices.transform.localPosition = new Vector3(0f, 350f, 0f);
		hud.upgradeCanvasGroup = choices.AddComponent<CanvasGroup>();
		hud.upgradeCanvasGroup.alpha = 0f;
		hud.upgradeCanvasGroup.interactable = false;
		hud.UpgradeButtonsGO = new GameObject[4];
		hud.BuffButtonsGO = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			hud.UpgradeButtonsGO[i] = TextButton("upgrade_" + i, choices.transform, 200f, 200f);
			hud.BuffButtonsGO[i] = TextButton("buff_" + i, choices.transform, 200f, 200f);
		}

		Make.Fill(hud, panel.transform);
		gameUi_Manager.game_Gui = hud;
	}

	/// <summary>
	/// The top-ten board of the HUD (GameController.playersTexts).
	/// </summary>
	static TextMeshProUGUI[] Board(Transform canvas)
	{
		Transform hud = canvas.Find("game_Gui");
		GameObject board = Make.Ui("board", hud, 400f, 400f);
		board.transform.localPosition = new Vector3(750f, 300f, 0f);
		TextMeshProUGUI[] rows = new TextMeshProUGUI[10];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = Text("row_" + i, board.transform);
			rows[i].transform.localPosition = new Vector3(0f, 180f - 40f * i, 0f);
		}
		return rows;
	}

	/// <summary>
	/// The class tree (BaseUpgrade assets named after their class).
	/// </summary>
	public static BaseUpgrade[] ClassTree()
	{
		BaseUpgrade[] tree = new BaseUpgrade[Classes.Length];
		for (int i = 0; i < Classes.Length; i++)
		{
			ClassRow row = Classes[i];
			BaseUpgrade upgrade = ScriptableObject.CreateInstance<BaseUpgrade>();
			upgrade.name = row.name;
			upgrade.parent = row.parent;
			upgrade.title = row.title;
			upgrade.sprite = Make.Blank<Sprite>(row.name);
			upgrade.cannonType = row.cannons == 0 ? CannonType.MOB_GENERATING_CANNONS : CannonType.NORMAL_CANNONS;
			upgrade.mobType = row.mob;
			int depth = Depth(row);
			upgrade.View = 17.5f + 2.5f * depth;
			upgrade.maxHealth += 20f * depth;
			upgrade.bulletDamage += 2f * depth;
			if (row.cannons > 1)
			{
				upgrade.bulletDamage -= row.cannons * 0.5f;
			}
			if (row.name.Contains("Sniper") || row.name == "Assassin" || row.name == "Ranger")
			{
				upgrade.bulletSpeed += 6f;
				upgrade.reload -= 0.4f;
			}
			if (row.name == "MachineGun" || row.name == "Gunner" || row.name == "Streamliner")
			{
				upgrade.reload += 1.5f;
			}
			tree[i] = upgrade;
		}
		return tree;
	}

	static int Depth(ClassRow row)
	{
		int depth = 0;
		string parent = row.parent;
		while (parent != "")
		{
			depth++;
			foreach (ClassRow other in Classes)
			{
				if (other.name == parent)
				{
					parent = other.parent;
					break;
				}
			}
		}
		return depth;
	}

	/// <summary>
	/// The buffs offered at level 60, IDs 0 to 3.
	/// </summary>
	public static BuffInfo[] Buffs()
	{
		BuffType[] types = { BuffType.DAMAGE, BuffType.HEALTH, BuffType.SPEED, BuffType.HEAL };
		string[] titles = { "Damage", "Health", "Speed", "Heal" };
		BuffInfo[] buffs = new BuffInfo[types.Length];
		for (int i = 0; i < buffs.Length; i++)
		{
			BuffInfo buff = new BuffInfo();
			buff.ID = i;
			buff.title = titles[i];
			buff.sprite = Make.Blank<Sprite>(titles[i]);
			buff.type = types[i];
			if (buff.type == BuffType.DAMAGE)
			{
				buff.bulletDamage = 0.25f;
				buff.bodyDamange = 0.25f;
			}
			else if (buff.type == BuffType.HEALTH)
			{
				buff.maxHealth = 0.25f;
			}
			else if (buff.type == BuffType.SPEED)
			{
				buff.movementSpeed = 0.25f;
				buff.bulletSpeed = 0.25f;
				buff.reload = 0.25f;
			}
			else
			{
				buff.healthRegen = 0.5f;
			}
			buffs[i] = buff;
		}
		return buffs;
	}

	/// <summary>
	/// A tank: Mesh (child 0) with Upgrades (child 0 of Mesh: one cannon set per class), Bodies (Default and every
	/// skin), BodyTop and MobGenRotate; the body trigger; the mobs; buff, protection and health objects. The player's
	/// and AI's trigger is a child tagged Player or Enemy; an online tank's collider is on its root (tagged
	/// MultiplayerEnemie), since the scripts read its name as the player's id. The class tree must be made first.
	/// </summary>
	public static AllReferencesManager Tank(string name, TankRole role)
	{
		GameObject root = Make.Obj(name, null, role == TankRole.Player ? "Player" : role == TankRole.AI ? "Enemy" : "MultiplayerEnemie");
		root.layer = TankLayer;
		root.transform.position = new Vector3(0f, 2f, 0f);
		AllReferencesManager arm = root.AddComponent<AllReferencesManager>();

		GameObject mesh = Make.Obj("Mesh", root.transform);
		GameObject upgrades = Make.Obj("Upgrades", mesh.transform);
		upgrades.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		foreach (BaseUpgrade upgrade in classTree)
		{
			CannonSet(upgrade, upgrades.transform);
		}
		GameObject bodies = Make.Obj("Bodies", mesh.transform);
		Body("Default", bodies.transform).SetActive(true);
		foreach (string skin in AllSkins())
		{
			GameObject body = Body(skin, bodies.transform);
			if (skin == ParrotSkin)
			{
				GameObject hat = Make.Obj("Hat", body.transform);
				hat.AddComponent<SpriteRenderer>();
				GameObject parrot = Make.Obj("Parrot", hat.transform);
				parrot.AddComponent<SpriteRenderer>();
				parrot.AddComponent<ParrotMovement>();
			}
		}
		HitTween(Make.Obj("BodyTop", mesh.transform).AddComponent<DOTweenAnimation>(), DOTweenAnimationType.Scale, new Vector3(1.15f, 1.15f, 1.15f), 0.08f);
		GameObject mobGenRotate = Make.Obj("MobGenRotate", mesh.transform);

		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.mass = 1f;
		rb.drag = 2f;
		rb.useGravity = false;
		VisibilityManager visibility = root.AddComponent<VisibilityManager>();
		StatsManager stats = root.AddComponent<StatsManager>();
		UpgradeManager upgradeManager = root.AddComponent<UpgradeManager>();
		ShootManager shoot = root.AddComponent<ShootManager>();
		Component mobs;
		Protection_Manager protection;
		Component movement;
		GameObject mobHolder = Make.Obj("Mobs", root.transform);
		if (role == TankRole.Online)
		{
			MobGeneratingManager_Multiplayer generator = root.AddComponent<MobGeneratingManager_Multiplayer>();
			generator.mobTriangles = Mobs("Triangle", "MultiplayerMob", mobHolder.transform, arm);
			generator.mobSquares = Mobs("Square", "MultiplayerMob", mobHolder.transform, arm);
			mobs = generator;
			protection = root.AddComponent<Protection_Manager>();
			movement = root.AddComponent<MultiplayerEnemyMovement>();
			root.AddComponent<BoxCollider>().isTrigger = true;
		}
		else
		{
			MobGeneratingManager generator = root.AddComponent<MobGeneratingManager>();
			generator.mobTriangles = Mobs("Triangle", "MobTriangle", mobHolder.transform, arm);
			generator.mobSquares = Mobs("Square", "MobSquare", mobHolder.transform, arm);
			mobs = generator;
			protection = root.AddComponent<Protection_Manager>();
			if (role == TankRole.Player)
			{
				movement = root.AddComponent<PlayerMovement>();
			}
			else
			{
				AIMovement ai = root.AddComponent<AIMovement>();
				ai.rotateSpeed = 180f;
				movement = ai;
			}
			GameObject trigger = Make.Obj("Trigger", root.transform, role == TankRole.Player ? "Player" : "Enemy");
			trigger.layer = TankLayer;
			trigger.AddComponent<BoxCollider>().isTrigger = true;
			Make.Link(trigger.AddComponent<TriggerDetection>(), arm);
		}

		arm.meshTr = mesh.transform;
		arm.upgradesTr = upgrades.transform;
		arm.mobGenRotateTr = mobGenRotate.transform;
		Make.Link(arm, rb, root.transform, shoot, mobs, stats, upgradeManager, visibility, movement);
		foreach (Component component in new Component[] { visibility, stats, upgradeManager, shoot, mobs, protection, movement })
		{
			Make.Link(component, arm);
			Make.Fill(component, root.transform);
		}
		protection.neverDieText.text = "Protected";
		protection.neverDieText.gameObject.SetActive(false);
		stats.canvasEnemy.SetActive(role == TankRole.AI);
		foreach (GameObject buff in new GameObject[] { upgradeManager.buffDamage, upgradeManager.buffSpeed, upgradeManager.buffHealth, upgradeManager.buffHeal })
		{
			buff.AddComponent<ParticleSystem>();
			buff.SetActive(false);
		}
		return arm;
	}

	/// <summary>
	/// One class's cannons under Upgrades/&lt;class&gt;: each cannon (with its recoil tween) has its barrel as child 0,
	/// turned back from the Upgrades tilt so that bullets leave flat, spread evenly around the tank. A mob-generating
	/// class has one cannon.
	/// </summary>
	static void CannonSet(BaseUpgrade upgrade, Transform upgrades)
	{
		GameObject set = Make.Obj(upgrade.name, upgrades);
		int cannons = 1;
		foreach (ClassRow row in Classes)
		{
			if (row.name == upgrade.name && row.cannons > 0)
			{
				cannons = row.cannons;
			}
		}
		for (int i = 0; i < cannons; i++)
		{
			GameObject cannon = Make.Obj("Cannon_" + i, set.transform);
			cannon.transform.localRotation = Quaternion.Euler(0f, 0f, -360f / cannons * i);
			cannon.AddComponent<SpriteRenderer>();
			// Recoil: the cannon shortens along its barrel (local y here) and springs back.
			HitTween(cannon.AddComponent<DOTweenAnimation>(), DOTweenAnimationType.Scale, new Vector3(1f, 0.8f, 1f), 0.05f);
			GameObject barrel = Make.Obj("Barrel", cannon.transform);
			barrel.transform.localPosition = new Vector3(0f, 1f, 0f);
			barrel.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		}
		set.SetActive(false);
	}

	/// <summary>
	/// An inspector-set tween that plays only when the script restarts it: there and back once (a hit flash, a recoil).
	/// </summary>
	static DOTweenAnimation HitTween(DOTweenAnimation tween, DOTweenAnimationType type, Vector3 end, float duration)
	{
		tween.animationType = type;
		tween.endValueV3 = end;
		tween.duration = duration;
		tween.loops = 2;
		tween.loopType = LoopType.Yoyo;
		tween.autoPlay = false;
		return tween;
	}

	static GameObject Body(string name, Transform bodies)
	{
		GameObject body = Make.Obj(name, bodies);
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<ToggleVisible>();
		body.SetActive(false);
		return body;
	}

	static GameObject[] Mobs(string name, string tag, Transform holder, AllReferencesManager arm)
	{
		GameObject[] mobs = new GameObject[4];
		for (int i = 0; i < mobs.Length; i++)
		{
			GameObject mob = Make.Obj(name + "_" + i, holder, tag);
			mob.AddComponent<SpriteRenderer>();
			mob.AddComponent<BoxCollider>().isTrigger = true;
			mob.AddComponent<Rigidbody>().isKinematic = true;
			mob.AddComponent<MobMovement>().localReferencesManager = arm;
			// Another player's mobs have no hit logic here (MobInfo allows it): the local bullets report hitting them.
			if (tag != "MultiplayerMob")
			{
				mob.AddComponent<BulletLogic>().localReferencesManager = arm;
			}
			mob.SetActive(false);
			mobs[i] = mob;
		}
		return mobs;
	}

	/// <summary>
	/// The bullet prefab (inactive, so that its owner is set before it wakes): a trigger, a kinematic body, the
	/// movement and hit logic, and a renderer child that reports leaving the screen. Tag Bullet.
	/// </summary>
	public static GameObject Bullet()
	{
		GameObject bullet = Make.Obj("Bullet", null, "Bullet");
		bullet.AddComponent<BoxCollider>().isTrigger = true;
		bullet.AddComponent<Rigidbody>().isKinematic = true;
		BulletMovement movement = bullet.AddComponent<BulletMovement>();
		bullet.AddComponent<BulletMovement_Singleplayer>().bulletMovement = movement;
		bullet.AddComponent<BulletLogic>();
		GameObject sprite = Make.Obj("Sprite", bullet.transform);
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Bullet_OnBecameInvisible>();
		bullet.SetActive(false);
		return bullet;
	}

	/// <summary>
	/// A shape prefab (tag Shape): the spinning mesh is child 0 (with the renderer and the culling script), then the
	/// health bar. The online one has the MP scripts.
	/// </summary>
	public static GameObject Shape(Shapes type, bool online = false)
	{
		GameObject shape = Make.Obj((online ? "MP" : "") + type, null, "Shape");
		shape.layer = ShapeLayer;
		// At the spawn height: the online shape keeps its prefab's height when the server places it.
		shape.transform.position = new Vector3(0f, 2f, 0f);
		GameObject mesh = Make.Obj("Mesh", shape.transform);
		SpriteRenderer renderer = mesh.AddComponent<SpriteRenderer>();
		GameObject canvas = Make.Obj("healthCanvas", shape.transform);
		canvas.transform.localPosition = new Vector3(0f, 0f, -1.5f);
		GameObject bar = Make.Obj("healthBar", canvas.transform);
		bar.AddComponent<SpriteRenderer>();
		BoxCollider collider = shape.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		shape.AddComponent<Rigidbody>().isKinematic = true;
		// The online scripts have the same fields as the offline ones.
		dynamic logic = shape.AddComponent(online ? typeof(MPShapeLogic) : typeof(ShapeLogic));
		dynamic damage = shape.AddComponent(online ? typeof(MPShapeTakeDamage) : typeof(ShapeTakeDamage));
		damage.shape = type;
		damage.healthCanvas = canvas;
		damage.healthBar = bar.transform;
		damage.shapeRenderer = renderer;
		dynamic enabler = mesh.AddComponent(online ? typeof(MPShapeEnabler) : typeof(ShapeEnabler));
		enabler.shapeLogic = logic;
		enabler.shapeTakeDamage = damage;
		enabler.thisCollider = collider;
		return shape;
	}

	/// <summary>
	/// The diamond prefab (tag Diamond): the logic on the root, the renderer and its culling script on a child. The
	/// online one has the MP scripts.
	/// </summary>
	public static GameObject Diamond(bool online = false)
	{
		GameObject diamond = Make.Obj(online ? "MPDiamond" : "Diamond", null, "Diamond");
		diamond.layer = DiamondLayer;
		diamond.transform.position = new Vector3(0f, 2f, 0f);
		BoxCollider collider = diamond.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		diamond.AddComponent<Rigidbody>().isKinematic = true;
		GameObject mesh = Make.Obj("Mesh", diamond.transform);
		SpriteRenderer renderer = mesh.AddComponent<SpriteRenderer>();
		if (online)
		{
			MPDiamondLogic logic = diamond.AddComponent<MPDiamondLogic>();
			logic.diamondRenderer = renderer;
			MPDiamondEnabler enabler = mesh.AddComponent<MPDiamondEnabler>();
			enabler.mpDiamondLogic = logic;
			enabler.thisCollider = collider;
		}
		else
		{
			DiamondLogic logic = diamond.AddComponent<DiamondLogic>();
			DiamondEnabler enabler = mesh.AddComponent<DiamondEnabler>();
			enabler.diamondLogic = logic;
			enabler.thisCollider = collider;
		}
		return diamond;
	}

	/// <summary>
	/// Every menu of Ui_Manager, each panel's controls under its thisPanel (named after the panel's field).
	/// </summary>
	static void Menus(Ui_Manager ui, Transform canvas, Shared shared)
	{
		ui.main_Gui = (Main_Gui)Make.Panel(typeof(Main_Gui), "main_Gui", canvas);
		ui.main_Gui.titleText.text = "Tanks";

		// The grid template and the layout items of the shop.
		Shop_Gui shop = new Shop_Gui();
		GameObject shopPanel = Make.Ui("shop_Gui", canvas, 1920f, 1080f);
		shop.thisPanel = shopPanel;
		shop.thisCanvasGroup = shopPanel.AddComponent<CanvasGroup>();
		shop.maskScroll = Make.Ui<ScrollRect>("maskScroll", shopPanel.transform, 900f, 700f);
		shop.scrollViewClassic = ScrollView("scrollViewClassic", shop.maskScroll.transform);
		shop.scrollViewLegendary = ScrollView("scrollViewLegendary", shop.maskScroll.transform);
		shop.scrollViewHats = ScrollView("scrollViewHats", shop.maskScroll.transform);
		shop.maskScroll.content = shop.scrollViewClassic;
		shop.btn1_Row1 = ShopTemplate(shop.scrollViewClassic);
		shop.btn2_Row1 = ShopSlot("btn2_Row1", shop.scrollViewClassic, 0f, 250f);
		shop.btn3_Row1 = ShopSlot("btn3_Row1", shop.scrollViewClassic, 250f, 250f);
		shop.btn1_Row2 = ShopSlot("btn1_Row2", shop.scrollViewClassic, -250f, 0f);
		shop.defaultItems = new GameObject[] { shop.btn1_Row1.gameObject, shop.btn2_Row1.gameObject, shop.btn3_Row1.gameObject, shop.btn1_Row2.gameObject };
		shop.failBuyStart = Color.white;
		shop.failBuyTarget = Color.red;
		Make.Fill(shop, shopPanel.transform);
		ui.shop_Gui = shop;

		ShopUnlock_Gui unlock = new ShopUnlock_Gui();
		GameObject unlockCamera = Make.Obj("unlockCamera");
		unlockCamera.transform.position = new Vector3(1000f, 20f, 1000f);
		unlockCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		unlockCamera.AddComponent<Camera>().orthographic = true;
		unlockCamera.SetActive(false);
		unlock.unlockCamera = unlockCamera;
		unlock.shopPlayer = ShopPlayer();
		ui.shopUnlock_Gui = unlock;
		GameObject unlockPanel = Make.Ui("shopUnlock_Gui", canvas, 1920f, 1080f);
		unlock.thisPanel = unlockPanel;
		unlock.thisCanvasGroup = unlockPanel.AddComponent<CanvasGroup>();
		Make.Fill(unlock, unlockPanel.transform);

		UpgradeStats_Gui stats = new UpgradeStats_Gui();
		GameObject statsPanel = Make.Ui("upgradeStas_Gui", canvas, 1920f, 1080f);
		stats.thisPanel = statsPanel;
		stats.thisCanvasGroup = statsPanel.AddComponent<CanvasGroup>();
		stats.StarsCanvasGroup = new CanvasGroup[3];
		for (int i = 0; i < stats.StarsCanvasGroup.Length; i++)
		{
			stats.StarsCanvasGroup[i] = Make.Ui<CanvasGroup>("star_" + i, statsPanel.transform);
		}
		stats.HealthValues = StatRow("HealthValues", statsPanel.transform, 0);
		stats.HealValues = StatRow("HealValues", statsPanel.transform, 1);
		stats.SpeedValues = StatRow("SpeedValues", statsPanel.transform, 2);
		stats.BodyDamageValues = StatRow("BodyDamageValues", statsPanel.transform, 3);
		stats.DamageValues = StatRow("DamageValues", statsPanel.transform, 4);
		stats.AttackSpeedValues = StatRow("AttackSpeedValues", statsPanel.transform, 5);
		stats.BulletSpeedValues = StatRow("BulletSpeedValues", statsPanel.transform, 6);
		stats.BulletPenetrationValues = StatRow("BulletPenetrationValues", statsPanel.transform, 7);
		stats.simpleCannon = shared.gameController.GetFirstUpgrade();
		Make.Fill(stats, statsPanel.transform);
		ui.upgradeStas_Gui = stats;

		GameOver_Gui gameOver = GameOver<GameOver_Gui>("gameOver_Gui", canvas);
		gameOver.HighScore.AddComponent<Image>().sprite = Make.Blank<Sprite>("HighScore");
		gameOver.HighScore.SetActive(false);
		ui.gameOver_Gui = gameOver;

		Tutorial_Gui tutorial = new Tutorial_Gui();
		GameObject tutorialPanel = Make.Ui("tutorial_Gui", canvas, 1920f, 1080f);
		tutorial.thisPanel = tutorialPanel;
		tutorial.thisCanvasGroup = tutorialPanel.AddComponent<CanvasGroup>();
		tutorial.controlPanel = Make.Ui("controlPanel", tutorialPanel.transform, 1600f, 800f);
		tutorial.upgradesPanel = Make.Ui("upgradesPanel", tutorialPanel.transform, 1600f, 800f);
		tutorial.buffsPanel = Make.Ui("buffsPanel", tutorialPanel.transform, 1600f, 800f);
		tutorial.UpgradeButtonParentGO = TextButton("UpgradeButtonParentGO", tutorial.upgradesPanel.transform, 200f, 200f);
		tutorial.UpgradeButtonParentGO.transform.localPosition = new Vector3(0f, 200f, 0f);
		tutorial.UpgradeButtonsGOs = new GameObject[4];
		for (int i = 0; i < tutorial.UpgradeButtonsGOs.Length; i++)
		{
			tutorial.UpgradeButtonsGOs[i] = TextButton("tutorialUpgrade_" + i, tutorial.upgradesPanel.transform, 200f, 200f);
			tutorial.UpgradeButtonsGOs[i].transform.localPosition = new Vector3(0f, -100f, 0f);
		}
		Make.Fill(tutorial, tutorialPanel.transform);
		// The three tabs are one toggle group: tapping a tab turns the others off.
		ToggleGroup tabs = tutorialPanel.AddComponent<ToggleGroup>();
		tutorial.controls_Toggle.group = tabs;
		tutorial.upgrades_Toggle.group = tabs;
		tutorial.buffs_Toggle.group = tabs;
		ui.tutorial_Gui = tutorial;

		ui.popUpVideo_Gui = PopUpVideo("popUpVideo_Gui", canvas);

		// The rest only need their controls; the animation overlay and the loading screen come last, on top.
		Make.Fill(ui, canvas);
		ui.loading_Gui.Loading_Delay = 0.1f;
		ui.GetConsumables = false;
		ui.PlayOffline = false;
	}

	/// <summary>
	/// A game-over panel (GameOver_Gui, or MPGameOver_Gui with the same fields) named name: the revive and
	/// consumables buttons fade with their own CanvasGroups, the rest is filled under it.
	/// </summary>
	public static T GameOver<T>(string name, Transform canvas) where T : new()
	{
		T gui = new T();
		dynamic gameOver = gui;
		GameObject panel = Make.Ui(name, canvas, 1920f, 1080f);
		gameOver.thisPanel = panel;
		gameOver.thisRect = (RectTransform)panel.transform;
		gameOver.thisCanvasGroup = panel.AddComponent<CanvasGroup>();
		Button revive = Make.Ui<Button>("revive_Btn", panel.transform);
		revive.gameObject.AddComponent<CanvasGroup>();
		gameOver.revive_Btn = revive;
		Button consumables = Make.Ui<Button>("consumables_Btn", panel.transform);
		consumables.gameObject.AddComponent<CanvasGroup>();
		gameOver.consumables_Btn = consumables;
		gameOver.alphaAdButtons = 0.5f;
		gameOver.finalReward = 10;
		Make.Fill(gui, panel.transform);
		return gui;
	}

	/// <summary>
	/// The video pop-up named name, hidden: the shaded parent with the panel that holds its controls.
	/// </summary>
	public static PopUpVideo_Gui PopUpVideo(string name, Transform canvas)
	{
		PopUpVideo_Gui popUp = new PopUpVideo_Gui();
		popUp.parent = Make.Ui(name, canvas, 1920f, 1080f);
		popUp.parent_Image = popUp.parent.AddComponent<Image>();
		popUp.panel = Make.Ui("panel", popUp.parent.transform, 800f, 500f);
		Make.Fill(popUp, popUp.panel.transform);
		popUp.parent.SetActive(false);
		return popUp;
	}

	static RectTransform ScrollView(string name, Transform parent)
	{
		return (RectTransform)Make.Ui(name, parent, 900f, 700f).transform;
	}

	/// <summary>
	/// The shop's grid template (cloned per skin). GetComponentsInChildren order: [0] the button, [1] the frame,
	/// [2] the background image, [3] the lock overlay with its image, [4] the gem icon, [5] the price text.
	/// </summary>
	static RectTransform ShopTemplate(Transform parent)
	{
		Button button = Make.Ui<Button>("btn1_Row1", parent, 200f, 200f);
		button.transform.localPosition = new Vector3(-250f, 250f, 0f);
		GameObject frame = Make.Ui("Frame", button.transform, 200f, 200f);
		Make.Ui<Image>("Background", frame.transform, 180f, 180f);
		Image lockImage = Make.Ui<Image>("Lock", button.transform, 200f, 200f);
		Make.Ui<Image>("Gem", lockImage.transform, 40f, 40f);
		Text("Price", lockImage.transform);
		return (RectTransform)button.transform;
	}

	static RectTransform ShopSlot(string name, Transform parent, float x, float y)
	{
		RectTransform slot = (RectTransform)Make.Ui(name, parent, 200f, 200f).transform;
		slot.localPosition = new Vector3(x, y, 0f);
		return slot;
	}

	/// <summary>
	/// One row of the permanent upgrades. GetComponentsInChildren order: [0] the row, [1] the icon, [2] the info
	/// text, [3] upgrade_Btn, [4] the price text, [5] the gem icon, [6] the check image.
	/// </summary>
	static UpgradeStats_Gui.UpgradesValues StatRow(string name, Transform parent, int index)
	{
		UpgradeStats_Gui.UpgradesValues values = new UpgradeStats_Gui.UpgradesValues();
		GameObject row = Make.Ui(name, parent, 1200f, 90f);
		row.transform.localPosition = new Vector3(0f, 350f - 95f * index, 0f);
		Make.Ui<Image>("Icon", row.transform, 80f, 80f);
		Text("Info", row.transform);
		Button button = Make.Ui<Button>("upgrade_Btn", row.transform, 200f, 80f);
		Text("Price", button.transform);
		Make.Ui<Image>("Gem", button.transform, 40f, 40f);
		Make.Ui<Image>("Check", row.transform, 60f, 60f);
		values.Panel = row;
		return values;
	}

	/// <summary>
	/// The tank shown in the shop's unlock preview: every body under Mesh/Bodies, and a cannon that keeps firing
	/// pooled shop bullets.
	/// </summary>
	static GameObject ShopPlayer()
	{
		GameObject root = Make.Obj("shopPlayer");
		root.transform.position = new Vector3(1000f, 0f, 1000f);
		GameObject mesh = Make.Obj("Mesh", root.transform);
		GameObject bodies = Make.Obj("Bodies", mesh.transform);
		foreach (string skin in AllSkins())
		{
			Make.Obj(skin, bodies.transform).AddComponent<SpriteRenderer>();
		}
		GameObject cannon = Make.Obj("cannon", mesh.transform);
		cannon.AddComponent<SpriteRenderer>();
		GameObject barrel = Make.Obj("barrel", cannon.transform);
		barrel.transform.localPosition = new Vector3(0f, 0f, 1f);

		GameObject shopBullet = Make.Obj("ShopBullet");
		shopBullet.AddComponent<SpriteRenderer>();
		BulletMovement_Shop flight = shopBullet.AddComponent<BulletMovement_Shop>();
		flight.endSpeed = 9f;
		flight.bulletTime = 2f;
		shopBullet.SetActive(false);

		GameObject pool = Make.Obj("shopBulletPool", root.transform);
		BasicPoolManager poolManager = pool.AddComponent<BasicPoolManager>();
		poolManager.item = Prefab(shopBullet);
		poolManager.startNumber = 5;

		ShootManager_Shop shoot = root.AddComponent<ShootManager_Shop>();
		shoot.barrel = barrel.transform;
		shoot.cannon = cannon.transform;
		shoot.poolManager = poolManager;
		shoot.cannonTween = HitTween(cannon.AddComponent<DOTweenAnimation>(), DOTweenAnimationType.Scale, new Vector3(1f, 1f, 0.8f), 0.05f);
		shoot.timeBetweenBullets = 0.5f;
		return root;
	}
}
