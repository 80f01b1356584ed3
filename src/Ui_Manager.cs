/*
 * Drives the menu screens from one MonoBehaviour. Awake restores the saved region and name and
 * finds the ad and store managers by tag. Start builds the shop grids and wires the menu buttons,
 * then reapplies saved unlocks using the overlay lists those grids fill. Screen changes run as
 * named coroutines: a shared overlay fades in, panels swap while it covers them, and the overlay
 * fades out, with the open screen kept in whichGuiIsOpen for the Escape key. Purchases, upgrades
 * and selections read and write PlayerPrefs_Saves and flush with PlayerPrefs.Save. At game over
 * the run is saved, best score and ad buttons are set, and interstitial and rewarded logic runs;
 * rewarded results come back through static rewardedEvent callbacks into RewardedCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Ui_Manager : MonoBehaviour
{
	/// <summary>
	/// alManager is replaced in Awake by the component on the object tagged ALManager when one
	/// exists; otherwise the inspector value stays. Achievements, LeaderBoards and the RANKED
	/// branch of SaveGameOver call into it.
	/// </summary>
	[Header("Store Stuff")]
	public ALManager alManager;
	/// <summary>
	/// Every Purchase method and RestorePurchases forward here, but only for the stores that
	/// packagesManager.whichStore allows.
	/// </summary>
	public InAppManager inAppManager;

	[Header("References")]
	public GameValues_Manager gameValues_Manager;
	public GameUi_Manager gameUi_Manager;
	public GameController gameController;
	/// <summary>
	/// Holds the three item arrays whose status strings the shop builders and unlock methods read
	/// and set, plus AllShopPlayers, against which SetSelectedBody checks the saved selection.
	/// </summary>
	public PlayerPrefs_Players playerPrefs_Players;
	/// <summary>
	/// whichStore decides several things: which purchase calls reach inAppManager, whether the
	/// restore button shows, the first-run region, and whether chartboost_Manager may show
	/// interstitials.
	/// </summary>
	public PackagesManager packagesManager;
	public Audio_Manager audio_Manager;
	/// <summary>
	/// Given the player transform after each successful spawn, before the player object is
	/// activated.
	/// </summary>
	public SmoothCameraFollow smoothCameraFollow;

	/// <summary>
	/// connectionScreen.region is the live server region. InitRegion, ChangeRegion and
	/// SetUpRegionImage set it, and ChangeRegion reads it to pick the direction of the toggle.
	/// PlayMultiPlayer calls Connect on it unless PlayOffline is set.
	/// </summary>
	[Header("Telbelix References")]
	public ConnectionScreen connectionScreen;
	/// <summary>
	/// Receives the run score from the game-over share button.
	/// </summary>
	public ShareManager shareManager;

	/// <summary>
	/// main_Gui is the one panel left active after Loading_CR, and most close transitions return to
	/// it.
	/// </summary>
	[Header("Main Guis")]
	public Main_Gui main_Gui;
	public Settings_Gui settings_Gui;
	public AIDifficulty_Gui aiDifficulty_Gui;
	public InApp_Gui inApp_Gui;
	public ShopSelect_Gui shopSelect_Gui;
	public Shop_Gui shop_Gui;
	public ShopUnlock_Gui shopUnlock_Gui;
	public UpgradeStats_Gui upgradeStas_Gui;
	public GameOver_Gui gameOver_Gui;
	public Tutorial_Gui tutorial_Gui;
	/// <summary>
	/// A full-screen overlay that nearly every transition coroutine fades in and out. Panels are
	/// swapped only while it is fully opaque, so the swap itself is never seen.
	/// </summary>
	public Animation_Gui animation_Gui;
	/// <summary>
	/// Supplies Loading_Delay, the time Loading_CR keeps the panels active but invisible.
	/// </summary>
	public Loading_Gui loading_Gui;
	public PopUpVideo_Gui popUpVideo_Gui;

	[Header("Values")]
	public bool GetConsumables;
	/// <summary>
	/// When true, the multiplayer button loads the MultiplayerScene scene directly instead of
	/// calling connectionScreen.Connect.
	/// </summary>
	public bool PlayOffline;

	/// <summary>
	/// Chooses which of the three scroll views, unlock buttons and titles SetSelectedShop shows.
	/// </summary>
	enum ShopSelected
	{
		Classic,
		Legendary,
		Hats
	}
	
	/// <summary>
	/// Holds one lock overlay per Classic item, added in Players_SetUp order by
	/// ShopClassic_Initialize. An active overlay means locked: the percent methods count it that
	/// way, and the UnlockAll methods hide every overlay. The list stays empty until
	/// CanvasInitialize has run.
	/// </summary>
	List<GameObject> UnLockedImagesClassic = new List<GameObject>();
	/// <summary>
	/// Same role for the Legendary items, filled by ShopLegendary_Initialize.
	/// </summary>
	List<GameObject> UnLockedImagesLegendary = new List<GameObject>();
	/// <summary>
	/// Same role for the Hats items, filled by ShopHats_Initialize.
	/// </summary>
	List<GameObject> UnLockedImagesHats = new List<GameObject>();

	/// <summary>
	/// Null when no object carries its tag; each use below checks for null first.
	/// </summary>
	Chartboost_Manager chartboost_Manager;
	/// <summary>
	/// Counts game overs since the last interstitial. It starts at 2, equal to roundsAds, so the
	/// first game over already qualifies: Interstitial_AdLogic raises it to 3, which is at least 2,
	/// shows an ad and resets it to 0.
	/// </summary>
	int roundsCounter = 2;
	int roundsAds = 2;
	/// <summary>
	/// Seconds after which an interstitial is due regardless of the round count.
	/// lastTimeInterstitial starts at 0, so once Time.time passes 300 the time rule alone can
	/// trigger a show.
	/// </summary>
	float timeBetweenInterstitial = 300.0f;
	float lastTimeInterstitial;
	/// <summary>
	/// Cached one-second wait reused by ShowInterstitial_CR, so no new WaitForSeconds is allocated
	/// per game over.
	/// </summary>
	WaitForSeconds delay = new WaitForSeconds(1.0f);

	/// <summary>
	/// Second choice for rewarded video after chartboost_Manager; null when no tagged object exists
	/// and checked before each use.
	/// </summary>
	UnityAds_Manager unityAds_Manager;
	/// <summary>
	/// Used for interstitials and banners. The interstitial code checks it for null; ShowBanner and
	/// HideBanner call it directly.
	/// </summary>
	Admob_Manager admob_Manager;

	/// <summary>
	/// Runs before Start, so on first launch the region InitRegion saves is already stored when
	/// CanvasInitialize calls SetUpRegionImage to read it back. The screen state starts at CanQuit,
	/// so Escape on the main menu quits.
	/// </summary>
	void Awake ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
		// Raises DOTween's capacity to 4000 tweeners and 4000 sequences up front, instead of
		// letting the pools grow each time the default is exceeded.
		DOTween.SetTweensCapacity (4000, 4000);

		// The run-once flag is cleared right after InitRegion, so the store-based default region
		// applies on the first launch only and a later choice made in settings is kept.
		if (PlayerPrefs_Saves.LoadRunOnlyOnce ()) 
		{
			InitRegion();
			PlayerPrefs_Saves.SaveRunOnlyOnce (false);
		}

		// Only a previously saved name is copied into the input field; otherwise the field keeps
		// its scene text.
		if (PlayerPrefs_Saves.LoadPlayer_Name () != string.Empty) {
			main_Gui.playerNameInput.text = PlayerPrefs_Saves.LoadPlayer_Name ();
		}

		// Ad and store managers are found by tag, and the fields stay null if those objects are
		// absent. The rewarded and interstitial logic then skips a missing ad network.
		if (GameObject.FindWithTag ("ALManager") != null) {
			alManager = GameObject.FindWithTag ("ALManager").GetComponent<ALManager> ();
		}

		if (GameObject.FindWithTag ("ChartBoost_Manager") != null) {
			chartboost_Manager = GameObject.FindWithTag ("ChartBoost_Manager").GetComponent<Chartboost_Manager> ();
		}

		if (GameObject.FindWithTag ("UnityAds_Manager") != null) {
			unityAds_Manager = GameObject.FindWithTag ("UnityAds_Manager").GetComponent<UnityAds_Manager> ();
		}

		if (GameObject.FindWithTag ("Admob_Manager") != null) {
			admob_Manager = GameObject.FindWithTag ("Admob_Manager").GetComponent<Admob_Manager> ();
		}
	}
	
	/// <summary>
	/// Order matters here. InitToggles sets toggle states before CanvasInitialize adds their
	/// listeners, so no handler fires during setup. CanvasInitialize builds the shop grids that
	/// fill the UnLockedImages lists, and the UnlockAll calls at the end iterate those lists.
	/// Called earlier, they would find the lists empty and leave the lock overlays showing.
	/// </summary>
	void Start ()
	{
		SetSelectedBody ();
		InitToggles ();
		CanvasInitialize ();
		Loading ();
		SetStateRestoreBtn ();

		//Upgrades
		if (PlayerPrefs_Saves.LoadAreStatsMaxed ()) {
			// A bought max-stats flag rewrites the upgrade texts and stars at launch so every row
			// reads Maxed.
			SetUpgradeValues ();
		}

		//Players
		if (!PlayerPrefs_Saves.LoadLockedPlayers ()) {
			// A false locked flag means that bundle was bought earlier. The unlock is applied
			// again on each launch because the overlays are recreated by CanvasInitialize every
			// time. The false argument keeps the purchase sound silent.
			UnlockAllPlayers (false);
		}

		//Classic
		if (!PlayerPrefs_Saves.LoadLockedClassicPlayers ()) {
			UnlockAllPlayersClassic (false);
		}

		//Legendary
		if (!PlayerPrefs_Saves.LoadLockedLegendaryPlayers ()) {
			UnlockAllPlayersLegendary (false);
		}

		//Hats
		if (!PlayerPrefs_Saves.LoadLockedHatsPlayers ()) {
			UnlockAllPlayersHats (false);
		}
	}

	/// <summary>
	/// Both ad managers raise static events, so subscription is tied to this instance being
	/// enabled. OnDisable removes the same handlers, so a disabled or destroyed manager no longer
	/// receives rewards.
	/// </summary>
	void OnEnable ()
	{
		Chartboost_Manager.rewardedEvent += RewardedCompleted;
		UnityAds_Manager.rewardedEvent += RewardedCompleted;
	}
	
	void OnDisable ()
	{
		Chartboost_Manager.rewardedEvent -= RewardedCompleted;
		UnityAds_Manager.rewardedEvent -= RewardedCompleted;
	}

	void Update ()
	{
		// Unity reports the Android back button as KeyCode.Escape. Android_BackButton decides what
		// to close from whichGuiIsOpen.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			Android_BackButton();
		}
	}

	/// <summary>
	/// Writes the saved balance into both the shop and the upgrade screen, so each stays correct
	/// after spending on the other. Concatenating with string.Empty turns the number into text.
	/// </summary>
	void SetConsumablesTexts()
	{
		shop_Gui.consumables_Txt.text = string.Empty + PlayerPrefs_Saves.LoadConsumables();
		upgradeStas_Gui.consumables_Txt.text = string.Empty + PlayerPrefs_Saves.LoadConsumables();
	}

	/// <summary>
	/// Wires the menu buttons once, at Start, and each listener also plays the menu click. It also
	/// builds the three shop grids, initializes the upgrade rows and restores the tutorial view.
	/// Region and difficulty images are set just before their buttons are wired, so settings opens
	/// showing the loaded values.
	/// </summary>
	void CanvasInitialize()
	{
		// Play first resets the in-game panels, then CheckCanPlay either opens the AI difficulty
		// prompt or starts straight away.
		main_Gui.play_Btn.onClick.AddListener (() => {
			
			CustomEventsManager.Send_PlayOffline();

			Resets();
			CheckCanPlay();
			audio_Manager.MenuClick();
		});

		main_Gui.playMultiPlayer.onClick.AddListener (() => {

			CustomEventsManager.Send_PlayOnline();

			PlayMultiPlayer();
			audio_Manager.MenuClick();
		});

		main_Gui.settings_Btn.onClick.AddListener (() => {
			
			OpenSettings();
			audio_Manager.MenuClick();
		});

		main_Gui.shop_Btn.onClick.AddListener (() => {

			OpenShopSelect();
			audio_Manager.MenuClick();
		});

		main_Gui.upgradeStats_Btn.onClick.AddListener (() => {

			OpenUpgradeStats();
			audio_Manager.MenuClick();
		});

		main_Gui.tutorial_Btn.onClick.AddListener (() => {

			OpenTutorial();
			audio_Manager.MenuClick();
		});

		main_Gui.inAppGui_Btn.onClick.AddListener (() => {

			OpenInAppGui();
			audio_Manager.MenuClick();
		});

		main_Gui.leaderboard_Btn.onClick.AddListener (() => {

			LeaderBoards();
			audio_Manager.MenuClick();
		});

		SetUpRegionImage ();
		// With only two regions, ChangeRegion flips between them.
		settings_Gui.nextRegion_Btn.onClick.AddListener (() => {

			ChangeRegion();
			audio_Manager.MenuClick();
		});

		// The previous button uses the same flip as the next button, since two steps in either
		// direction give the same result.
		settings_Gui.previousRegion_Btn.onClick.AddListener (() => {
			
			ChangeRegion();
			audio_Manager.MenuClick();
		});

		SetUpDifficultyImage ();
		settings_Gui.nextDifficulty_Btn.onClick.AddListener (() => {

			NextDifficulty();
			audio_Manager.MenuClick();
		});

		settings_Gui.previousDifficulty_Btn.onClick.AddListener (() => {
			
			PreviousDifficulty();
			audio_Manager.MenuClick();
		});

		settings_Gui.back_Btn.onClick.AddListener (() => {

			CloseSettings();
			audio_Manager.MenuClick();
		});

		settings_Gui.music_Toggle.onValueChanged.AddListener ((bool status) => {

			HandleMusic(status);
			audio_Manager.MenuClick();
		});

		settings_Gui.sound_Toggle.onValueChanged.AddListener ((bool status) => {

			HandleSound(status);
			audio_Manager.MenuClick();
		});

		// The AI prompt shares NextDifficulty and PreviousDifficulty with settings. Both methods
		// update the images on both screens, so the two screens never disagree.
		aiDifficulty_Gui.nextDifficulty_Btn.onClick.AddListener (() => {

			NextDifficulty();
			audio_Manager.MenuClick();
		});

		aiDifficulty_Gui.previousDifficulty_Btn.onClick.AddListener (() => {
			
			PreviousDifficulty();
			audio_Manager.MenuClick();
		});

		aiDifficulty_Gui.ok_Btn.onClick.AddListener (() => {
			
			CloseAIDifficulty();
			audio_Manager.MenuClick();
		});

		// Store buttons only forward to the Purchase methods, which start a store purchase and
		// change nothing locally. The local unlocking is done by the public Unlock methods.
		inApp_Gui.unlockAll_Btn.onClick.AddListener (() => {

			PurchasePlayers();
			audio_Manager.MenuClick();
		});

		inApp_Gui.unlockClassic.onClick.AddListener (() => {

			PurchasePlayersClassic();
			audio_Manager.MenuClick();
		});

		inApp_Gui.unlockLegendary.onClick.AddListener (() => {

			PurchasePlayersLegendary();
			audio_Manager.MenuClick();
		});

		inApp_Gui.unlockHats.onClick.AddListener (() => {

			PurchasePlayersHats();
			audio_Manager.MenuClick();
		});

		inApp_Gui.noAds_Btn.onClick.AddListener (() => {

			PurchaseNoAds();
			audio_Manager.MenuClick();
		});

		inApp_Gui.packGemsLow.onClick.AddListener (() => {

			PurchasePackGemsLow();
			audio_Manager.MenuClick();
		});

		inApp_Gui.packGemsMid.onClick.AddListener (() => {
			
			PurchasePackGemsMid();
			audio_Manager.MenuClick();
		});

		inApp_Gui.packGemsHigh.onClick.AddListener (() => {

			PurchasePackGemsHigh();
			audio_Manager.MenuClick();
		});
		
		inApp_Gui.maxStats_Btn.onClick.AddListener (() => {
			
			PurchaseMaxStats();
			audio_Manager.MenuClick();
		});

		inApp_Gui.skip_Btn.onClick.AddListener (() => {

			CloseInAppGui();
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.back_Btn.onClick.AddListener (() => {

			CloseShopSelect();
			audio_Manager.MenuClick();
		});

		// Category buttons refresh the percent labels as they open the shop. The percent buttons
		// below open the same category without that refresh.
		shopSelect_Gui.shopClassic_Btn.onClick.AddListener (() => {

			SetSelectedShop(ShopSelected.Classic);
			SetPercentTexts();
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.shopLegendary_Btn.onClick.AddListener (() => {

			SetSelectedShop(ShopSelected.Legendary);
			SetPercentTexts();
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.shopHats_Btn.onClick.AddListener (() => {

			SetSelectedShop(ShopSelected.Hats);
			SetPercentTexts();
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.percentClassic_Btn.onClick.AddListener (() => {

			SetSelectedShop(ShopSelected.Classic);
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.percentLegendary_Btn.onClick.AddListener (() => {
			
			SetSelectedShop(ShopSelected.Legendary);
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.percentHats_Btn.onClick.AddListener (() => {

			SetSelectedShop(ShopSelected.Hats);
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.unlockAll_Btn.onClick.AddListener (() => {

			PurchasePlayers();
			SetPercentTexts();
			audio_Manager.MenuClick();
		});

		shopSelect_Gui.restorePurchases_Btn.onClick.AddListener (() => {

			RestorePurchases();
			audio_Manager.MenuClick();
		});

		// shop_Gui is prepared before the three grids are cloned from its template. The grids must
		// exist before Start reapplies saved unlocks.
		shop_Gui.InitializeButtonsValues ();
		shop_Gui.CloseDefault_Items ();
		ShopClassic_Initialize ();
		ShopLegendary_Initialize ();
		ShopHats_Initialize ();

		shop_Gui.back_Btn.onClick.AddListener (() => {
			
			CloseShop();
			audio_Manager.MenuClick();
		});

		shop_Gui.unlockClassic.onClick.AddListener (() => {

			PurchasePlayersClassic();
			audio_Manager.MenuClick();
		});

		shop_Gui.unlockLegendary.onClick.AddListener (() => {

			PurchasePlayersLegendary();
			audio_Manager.MenuClick();
		});

		shop_Gui.unlockHats.onClick.AddListener (() => {
			
			PurchasePlayersHats();
			audio_Manager.MenuClick();
		});

		shopUnlock_Gui.ok_Btn.onClick.AddListener (() => {

			CloseShopAfterUnlock();
			audio_Manager.MenuClick();
		});

		// Each upgrade row is initialized before its listener is attached. Each listener passes
		// its own button image, so a refused purchase flashes the button that was pressed.
		upgradeStas_Gui.HealthValues.InitValues ();
		upgradeStas_Gui.HealValues.InitValues ();
		upgradeStas_Gui.SpeedValues.InitValues ();
		upgradeStas_Gui.DamageValues.InitValues ();
		upgradeStas_Gui.BodyDamageValues.InitValues ();
		upgradeStas_Gui.AttackSpeedValues.InitValues ();
		upgradeStas_Gui.BulletSpeedValues.InitValues ();
		upgradeStas_Gui.BulletPenetrationValues.InitValues ();

		upgradeStas_Gui.HealthValues.upgrade_Btn.onClick.AddListener (() => {

			UpgradeHealthStat (upgradeStas_Gui.HealthValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.HealValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeHealStat (upgradeStas_Gui.HealValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.SpeedValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeSpeedStat (upgradeStas_Gui.SpeedValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.BodyDamageValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeBodyDamageStat (upgradeStas_Gui.BodyDamageValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.DamageValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeDamageStat (upgradeStas_Gui.DamageValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.AttackSpeedValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeAttackSpeedStat (upgradeStas_Gui.AttackSpeedValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.BulletSpeedValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeBulletSpeedStat (upgradeStas_Gui.BulletSpeedValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.BulletPenetrationValues.upgrade_Btn.onClick.AddListener (() => {
			
			UpgradeBulletPenetrationStat (upgradeStas_Gui.BulletPenetrationValues.upgrade_Btn.GetComponent<Image>());
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.maxStats_Btn.onClick.AddListener (() => {
			
			PurchaseMaxStats();
			audio_Manager.MenuClick();
		});

		upgradeStas_Gui.back_Btn.onClick.AddListener (() => {

			CloseUpgradeStats();
			audio_Manager.MenuClick();
		});

		// Restart resets the same three in-game panels as the play button's Resets, then respawns.
		gameOver_Gui.restart_Btn.onClick.AddListener (() => {

			gameUi_Manager.ResetUpgradePanel();
			gameUi_Manager.ResetEnergyBars();
			gameUi_Manager.ResetLevelUpPanel();
			Restart();
			audio_Manager.MenuClick();
		});

		gameOver_Gui.menu_Btn.onClick.AddListener (() => {

			Menu();
			audio_Manager.MenuClick();
		});

		gameOver_Gui.rate_Btn.onClick.AddListener (() => {

			CustomEventsManager.Send_RateGameOverButton(false);
			gameUi_Manager.Rate();
			audio_Manager.MenuClick();
		});

		gameOver_Gui.share_Btn.onClick.AddListener (() => {

			CustomEventsManager.Send_ShareGameOverButton(false);
			shareManager.Share (gameUi_Manager.Score);
			audio_Manager.MenuClick();
		});

		// Both ad buttons record the wanted reward in Last_AdButton before AdLogic, because
		// RewardedCompleted reads it later to choose between reviving and paying out consumables.
		gameOver_Gui.revive_Btn.onClick.AddListener (() => {

			Last_AdButton = LastPressed_AdButton.Revive;
			AdLogic();
			audio_Manager.MenuClick();
		});

		gameOver_Gui.consumables_Btn.onClick.AddListener (() => {

			Last_AdButton = LastPressed_AdButton.EarnConsumable;
			AdLogic();
			audio_Manager.MenuClick();
		});

		tutorial_Gui.InitializeUpgradeButtons ();

		tutorial_Gui.controls_Toggle.onValueChanged.AddListener ((bool status) => {
			
			ControlPanel(status);
			audio_Manager.MenuClick();
		});

		tutorial_Gui.upgrades_Toggle.onValueChanged.AddListener ((bool status) => {
			
			UpgradesPanel(status);
			audio_Manager.MenuClick();
		});

		tutorial_Gui.buffs_Toggle.onValueChanged.AddListener ((bool status) => {

			BuffsPanel(status);
			audio_Manager.MenuClick();
		});

		// The header button shows the current upgrade. Clicking it moves one level up, the same as
		// previousUpgrade_Btn.
		tutorial_Gui.UpgradeButtonParent.btn.onClick.AddListener (() => {

			PreviousUpgradeClicked();
			audio_Manager.MenuClick();
		});

		tutorial_Gui.previousUpgrade_Btn.onClick.AddListener (() => {

			PreviousUpgradeClicked();
			audio_Manager.MenuClick();
		});

		tutorial_Gui.skip_Btn.onClick.AddListener (() => {

			CloseTutorial();
			audio_Manager.MenuClick();
		});

		// Opens the tutorial on the tab saved last time and draws the upgrade tree from
		// gameController.tutorialUpgrade.
		TargetTogglesGOs ();
		SetTutorialUpgradesUI (gameController.tutorialUpgrade);
	}

	//Restore (BUTTON)
	public void RestorePurchases() 
	{
		// Only the IOS store build forwards to inAppManager, and SetStateRestoreBtn hides the
		// button on every other store.
		if (packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.RestorePurchases ();
		}
	}

	//Restore (STATE)
	public void SetStateRestoreBtn()
	{
		if (packagesManager.whichStore != App_Stores.IOS) 
		{
			shopSelect_Gui.restorePurchases_Btn.gameObject.SetActive (false);
		} 
		else 
		{
			shopSelect_Gui.restorePurchases_Btn.gameObject.SetActive (true);
		}
	}

	//MaxStats
	public void UnlockMaxStats () 
	{
		// The flag is saved and flushed at once, then the upgrade screen is rebuilt so every row
		// reads Maxed.
		PlayerPrefs_Saves.SaveAreStatsMaxed (true);
		PlayerPrefs.Save ();
		SetUpgradeValues ();
	}

	//No Ads
	public void UnlockNoAds () 
	{
		// Turning off CanShowAds has several effects: AdLogic grants rewards without a video,
		// IsRewardedVideo_Available keeps the reward buttons visible, and interstitials and
		// banners are no longer shown.
		PlayerPrefs_Saves.SaveCanShowAds (false);
		PlayerPrefs.Save ();
	}

	//Unlock All Players
	public void UnlockAllPlayers (bool playSound) 
	{
		//Classic
		for (int i = 0; i < UnLockedImagesClassic.Count; i++) {
			UnLockedImagesClassic[i].SetActive (false);
		}

		for (int i = 0; i < playerPrefs_Players.Players_SetUp.Length; i++) {
			playerPrefs_Players.Players_SetUp[i].status = "unlocked";
		}

		//Legendary
		for (int i = 0; i < UnLockedImagesLegendary.Count; i++) {
			UnLockedImagesLegendary[i].SetActive (false);
		}
		
		for (int i = 0; i < playerPrefs_Players.PlayersLegendary_SetUp.Length; i++) {
			playerPrefs_Players.PlayersLegendary_SetUp[i].status = "unlocked";
		}

		//Hats
		for (int i = 0; i < UnLockedImagesHats.Count; i++) {
			UnLockedImagesHats[i].SetActive (false);
		}
		
		for (int i = 0; i < playerPrefs_Players.PlayersHats_SetUp.Length; i++) {
			playerPrefs_Players.PlayersHats_SetUp[i].status = "unlocked";
		}

		// Classic, Legendary and Hats have been unlocked in memory above, but only the combined
		// LockedPlayers flag is written. Start reapplies all three from it on the next launch, and
		// SetSelectedShop hides every category unlock button while it is false.
		PlayerPrefs_Saves.SaveLockedPlayers (false);
		PlayerPrefs.Save ();

		if (playSound) {
			audio_Manager.PlayerBuy ();
		}
	}

	//Unlock All Players Classic
	public void UnlockAllPlayersClassic (bool playSound) 
	{
		for (int i = 0; i < UnLockedImagesClassic.Count; i++) {
			UnLockedImagesClassic[i].SetActive (false);
		}
		
		for (int i = 0; i < playerPrefs_Players.Players_SetUp.Length; i++) {
			playerPrefs_Players.Players_SetUp[i].status = "unlocked";
		}

		// Only the Classic flag is written; Start checks it to reapply this unlock on later
		// launches.
		PlayerPrefs_Saves.SaveLockedClassicPlayers (false);
		PlayerPrefs.Save ();

		if (playSound) {
			audio_Manager.PlayerBuy ();
		}
	}

	//Unlock All Players Legendary
	public void UnlockAllPlayersLegendary (bool playSound) 
	{
		for (int i = 0; i < UnLockedImagesLegendary.Count; i++) {
			UnLockedImagesLegendary[i].SetActive (false);
		}
		
		for (int i = 0; i < playerPrefs_Players.PlayersLegendary_SetUp.Length; i++) {
			playerPrefs_Players.PlayersLegendary_SetUp[i].status = "unlocked";
		}

		// Only the Legendary flag is written; Start checks it on later launches.
		PlayerPrefs_Saves.SaveLockedLegendaryPlayers (false);
		PlayerPrefs.Save ();

		if (playSound) {
			audio_Manager.PlayerBuy ();
		}
	}

	//Unlock All Players Hats
	public void UnlockAllPlayersHats (bool playSound) 
	{
		for (int i = 0; i < UnLockedImagesHats.Count; i++) {
			UnLockedImagesHats[i].SetActive (false);
		}
		
		for (int i = 0; i < playerPrefs_Players.PlayersHats_SetUp.Length; i++) {
			playerPrefs_Players.PlayersHats_SetUp[i].status = "unlocked";
		}

		// Only the Hats flag is written; Start checks it on later launches.
		PlayerPrefs_Saves.SaveLockedHatsPlayers (false);
		PlayerPrefs.Save ();

		if (playSound) {
			audio_Manager.PlayerBuy ();
		}
	}

	//Purchase MaxStats
	public void PurchaseMaxStats()
	{
		// Store purchases exist only for App_Stores.Google and IOS; any other store gets
		// gameUi_Manager.MessagePopUp instead. Every Purchase method below follows the same rule.
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseMaxStats();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Purchase NoAds
	public void PurchaseNoAds()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseNoAds();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Purchase Players
	public void PurchasePlayers()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseAllPlayers();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Purchase Players
	public void PurchasePlayersClassic()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseAllPlayers_Classic();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Purchase Players
	public void PurchasePlayersLegendary()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			// The Legendary category maps to the store call named PurchaseAllPlayers_Models.
			inAppManager.PurchaseAllPlayers_Models();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Purchase Players
	public void PurchasePlayersHats()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseAllPlayers_Hats();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	public void PurchasePackGemsLow()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseGemPack_1200();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	public void PurchasePackGemsMid()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseGemPack_3000();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	public void PurchasePackGemsHigh()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) 
		{
			inAppManager.PurchaseGemPack_8000();
		}
		else
		{
			gameUi_Manager.MessagePopUp();
		}
	}

	//Reset MaxStats
	public void ResetMaxStats () 
	{
		// Clears only the saved flag. Upgrade texts already shown stay until SetUpgradeValues runs
		// again.
		PlayerPrefs_Saves.SaveAreStatsMaxed (false);
		PlayerPrefs.Save ();
	}

	//Reset NoAds
	public void ResetNoAds () 
	{
		PlayerPrefs_Saves.SaveCanShowAds (true);
		PlayerPrefs.Save ();
	}

	//Reset Players
	public void ResetAllPlayers () 
	{
		// ResetPlayersSave runs first, then the combined locked flag is set back to true. The
		// statuses and overlays built at Start are left as they are.
		playerPrefs_Players.ResetPlayersSave ();
		PlayerPrefs_Saves.SaveLockedPlayers (true);
		PlayerPrefs.Save ();
	}

	//Reset Players Classic
	public void ResetAllPlayersClassic () 
	{
		// Each category reset calls the same ResetPlayersSave as the full reset and differs only
		// in which locked flag it sets.
		playerPrefs_Players.ResetPlayersSave ();
		PlayerPrefs_Saves.SaveLockedClassicPlayers (true);
		PlayerPrefs.Save ();
	}

	//Reset Players Legendary
	public void ResetAllPlayersLegendary () 
	{
		playerPrefs_Players.ResetPlayersSave ();
		PlayerPrefs_Saves.SaveLockedLegendaryPlayers (true);
		PlayerPrefs.Save ();
	}

	//Reset Players Hats
	public void ResetAllPlayersHats () 
	{
		playerPrefs_Players.ResetPlayersSave ();
		PlayerPrefs_Saves.SaveLockedHatsPlayers (true);
		PlayerPrefs.Save ();
	}

	//Resets
	void Resets()
	{
		gameUi_Manager.ResetUpgradePanel();
		gameUi_Manager.ResetEnergyBars();
		gameUi_Manager.ResetLevelUpPanel();
	}

	//Check Ai PopUp
	void CheckCanPlay()
	{
		// While the saved ShowAIPopUp setting is on, the run waits for the prompt's OK button,
		// which calls Play through CloseAIDifficulty. Otherwise play starts and the menu fades out
		// at once.
		if (PlayerPrefs_Settings.LoadShowAIPopUp ()) 
		{
			OpenAIDifficulty ();
		} 
		else 
		{
			Play();
			CloseMainMenu();
		}
	} 

	//Play
	void Play()
	{
		// The difficulty chosen in the UI is saved and then applied to gameController.
		// ReturnDifficulty, which SaveGameOver and SetGameOver read after the run, therefore
		// matches this choice.
		PlayerPrefs_Saves.SaveDifficulty (gameController.ReturnDifficultyUI());
		gameController.SetDifficulty (gameController.ReturnDifficultyUI());
		// Blocks further clicks on the main menu while CloseMainMenu_CR fades it; the coroutine
		// makes it interactable again once it is hidden.
		main_Gui.thisCanvasGroup.interactable = false;
		
		SetPlayerName ();
		SpawnPlayer();
	}

	//Play Multiplayer
	void PlayMultiPlayer()
	{
		if (PlayOffline) 
		{
			SceneManager.LoadScene ("MultiplayerScene");
		} 
		else 
		{
			connectionScreen.Connect ();
		}
	}

	//Player Name
	void SetPlayerName()
	{
		// The title text is the fallback name. TrimEnd with an empty array strips trailing white
		// space, so a blank or space-only entry keeps the fallback. Any other entry is saved and
		// used untrimmed.
		string playerName = main_Gui.titleText.text;
		if (!main_Gui.playerNameInput.text.TrimEnd (new char[0]).Equals (string.Empty)) 
		{
			playerName = main_Gui.playerNameInput.text;

			PlayerPrefs_Saves.SavePlayer_Name (playerName);
			PlayerPrefs.Save ();
		}
		// The chosen name goes both to the HUD label and to the player's movement component.
		gameUi_Manager.game_Gui.playerNameText.text = playerName;
		gameController.playerReferencesManager.playerMovement.displayName = playerName;
	}

	//Spawn Player
	void SpawnPlayer()
	{
		// SetPlayer is called again until it reports a usable position. The camera target is set
		// before the player is activated and its movement values initialized.
		bool foundPosition = false;
		while (!foundPosition) 
		{
			foundPosition = gameValues_Manager.SetPlayer (gameController.player.gameObject);
		}

		smoothCameraFollow.SetPlayer (gameController.player);
		gameController.player.gameObject.SetActive (true);
		gameController.playerReferencesManager.playerMovement.InitializeValues();
	}

	//Close Main Menu
	void CloseMainMenu()
	{
		// Stopping the same-named coroutine first makes a second call restart the fade instead of
		// running two at once. StopCoroutine by name works here only because the coroutine is also
		// started by name; every Open and Close method below uses this pattern.
		StopCoroutine ("CloseMainMenu_CR");
		StartCoroutine ("CloseMainMenu_CR");
	}

	/// <summary>
	/// Each frame t grows by deltaTime divided by the duration, so the 0.4 s fade takes about 24
	/// frames at 60 frames per second. Mathf.Lerp clamps t, so an overshoot on the last frame still
	/// ends at exactly 0 or 1.
	/// </summary>
	IEnumerator CloseMainMenu_CR()
	{
		//MainMenu
		float t = 0.0f;
		float lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			main_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		// After the menu is hidden its alpha and interactable state are restored, so it shows
		// normally when it is activated again.
		main_Gui.thisPanel.SetActive (false);
		main_Gui.thisCanvasGroup.interactable = true;
		main_Gui.thisCanvasGroup.alpha = 1.0f;

		//In Game
		gameUi_Manager.game_Gui.thisPanel.SetActive (true);
		gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
		// The HUD starts transparent and fades in over the same 0.4 s.
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;

		t = 0.0f;
		lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
	}
	
	//Achievements
	public void Achievements()
	{
		alManager.ShowAchievements ();
	}
	
	//LeaderBoards
	public void LeaderBoards()
	{
		alManager.ShowLeaderboards ();
	}

	//Region
	void InitRegion()
	{
		// First-launch default: IOS and Amazon builds start on USA, Google builds on EU. Any other
		// store leaves the region, image and saved value untouched.
		if (packagesManager.whichStore == App_Stores.IOS || packagesManager.whichStore == App_Stores.Amazon) 
		{
			connectionScreen.region = ServerRegion.USA;
			settings_Gui.regionImage.sprite = settings_Gui.usa;
			PlayerPrefs_Saves.SaveServerRegion ("USA");
		} 
		else if(packagesManager.whichStore == App_Stores.Google)
		{
			connectionScreen.region = ServerRegion.EU;
			settings_Gui.regionImage.sprite = settings_Gui.eu;
			PlayerPrefs_Saves.SaveServerRegion ("EU");
		}
	}

	void ChangeRegion()
	{
		// Reads the live region from connectionScreen rather than the saved one, flips it, and
		// updates the image and the save together. A region other than EU or USA is left as it is.
		ServerRegion region = connectionScreen.region;

		if (region == ServerRegion.EU) 
		{
			connectionScreen.region = ServerRegion.USA;
			settings_Gui.regionImage.sprite = settings_Gui.usa;
			PlayerPrefs_Saves.SaveServerRegion ("USA");
		} 
		else if(region == ServerRegion.USA) 
		{
			connectionScreen.region = ServerRegion.EU;
			settings_Gui.regionImage.sprite = settings_Gui.eu;
			PlayerPrefs_Saves.SaveServerRegion ("EU");
		}
	}

	void SetUpRegionImage()
	{
		// At start the saved string decides the region. It is pushed to connectionScreen, so the
		// flip in ChangeRegion starts from it.
		ServerRegion region = ReturnServerRegion ();
		connectionScreen.region = region;
				
		if (region == ServerRegion.USA) 
		{
			settings_Gui.regionImage.sprite = settings_Gui.usa;
		} 
		else if(region == ServerRegion.EU) 
		{
			settings_Gui.regionImage.sprite = settings_Gui.eu;
		}
	}

	ServerRegion ReturnServerRegion()
	{
		// Any stored text other than exactly USA maps to EU.
		string serverRegion = PlayerPrefs_Saves.LoadServerRegion ();
		
		if (serverRegion == "USA") 
		{
			return ServerRegion.USA;
		} 
		else 
		{
			return ServerRegion.EU;
		}
	}

	//Difficulty
	void SetUpDifficultyImage()
	{
		// Any value other than BEGINNER and INTERMEDIATE shows the ranked image. The settings
		// image and the AI prompt image are always set together.
		if (gameController.ReturnDifficultyUI() == Difficutly.BEGINNER) 
		{
			settings_Gui.difficultyImage.sprite = settings_Gui.beginner;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.beginner;
		} 
		else if(gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE) 
		{
			settings_Gui.difficultyImage.sprite = settings_Gui.intermediate;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.intermediate;
		}
		else 
		{
			settings_Gui.difficultyImage.sprite = settings_Gui.ranked;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.ranked;
		}
	}

	/// <summary>
	/// Cycles BEGINNER, INTERMEDIATE, RANKED and back to BEGINNER. Only the UI difficulty changes;
	/// the game's difficulty changes when Play applies it.
	/// </summary>
	void NextDifficulty()
	{
		if (gameController.ReturnDifficultyUI() == Difficutly.BEGINNER) 
		{
			gameController.SetDifficultyUI (Difficutly.INTERMEDIATE);
			settings_Gui.difficultyImage.sprite = settings_Gui.intermediate;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.intermediate;
		}
		else if(gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE) 
		{
			gameController.SetDifficultyUI (Difficutly.RANKED);
			settings_Gui.difficultyImage.sprite = settings_Gui.ranked;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.ranked;
		}
		else 
		{
			gameController.SetDifficultyUI (Difficutly.BEGINNER);
			settings_Gui.difficultyImage.sprite = settings_Gui.beginner;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.beginner;
		}
	}

	/// <summary>
	/// Steps the same cycle backwards: INTERMEDIATE goes to BEGINNER and RANKED to INTERMEDIATE,
	/// while anything else, BEGINNER included, wraps to RANKED.
	/// </summary>
	void PreviousDifficulty()
	{
		if (gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE) 
		{
			gameController.SetDifficultyUI (Difficutly.BEGINNER);
			settings_Gui.difficultyImage.sprite = settings_Gui.beginner;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.beginner;
		}
		else if(gameController.ReturnDifficultyUI() == Difficutly.RANKED) 
		{
			gameController.SetDifficultyUI (Difficutly.INTERMEDIATE);
			settings_Gui.difficultyImage.sprite = settings_Gui.intermediate;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.intermediate;
		}
		else 
		{
			gameController.SetDifficultyUI (Difficutly.RANKED);
			settings_Gui.difficultyImage.sprite = settings_Gui.ranked;
			aiDifficulty_Gui.difficultyImage.sprite = settings_Gui.ranked;
		}
	}

	//Toggles
	void InitToggles()
	{
		// Runs before CanvasInitialize subscribes the toggles, so setting isOn here fires no
		// handler. That is why the sprites are set directly here rather than through HandleSound
		// and HandleMusic, and why nothing is saved.
		bool status = PlayerPrefs_Settings.LoadSoundSetUp ();
		if (status) 
		{
			settings_Gui.sound_Toggle.isOn = true;
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOn;
		} 
		else 
		{
			settings_Gui.sound_Toggle.isOn = false;
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOff;
		}

		status = PlayerPrefs_Settings.LoadMusicSetUp ();
		if (status) 
		{
			settings_Gui.music_Toggle.isOn = true;
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOn;
		} 
		else 
		{
			settings_Gui.music_Toggle.isOn = false;
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOff;
		}
	}

	void HandleMusic(bool status)
	{
		if (status) 
		{
			// Turning music back on restores audio_Manager.backgroundMusicVolume rather than a
			// fixed level; turning it off sets the volume to zero.
			audio_Manager.SetBackGroundMusicVolume (audio_Manager.backgroundMusicVolume);
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOn;
			PlayerPrefs_Settings.SaveMusicSetUp (true);
		} 
		else 
		{
			audio_Manager.SetBackGroundMusicVolume (0.0f);
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOff;
			PlayerPrefs_Settings.SaveMusicSetUp (false);
		}
	}

	void HandleSound(bool status)
	{
		if (status) 
		{
			// Sound is switched through audio_Manager's listener volume, at 1 or 0.
			audio_Manager.SetAudioListernerVolume(1.0f);
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOn;		
			PlayerPrefs_Settings.SaveSoundSetUp (true);
		} 
		else 
		{
			audio_Manager.SetAudioListernerVolume(0.0f);
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOff;			
			PlayerPrefs_Settings.SaveSoundSetUp (false);
		}
	}

	void OpenSettings ()
	{
		StopCoroutine ("OpenSettings_CR");
		StartCoroutine ("OpenSettings_CR");
	}

	void CloseSettings ()
	{
		StopCoroutine ("CloseSettings_CR");
		StartCoroutine ("CloseSettings_CR");
	}

	/// <summary>
	/// This is the transition pattern most screens use. The state becomes Between, so Escape does
	/// nothing. The overlay fades in over 0.25 s, the panels swap while it is opaque, and the
	/// overlay fades out and is deactivated. Only then is the new screen's state recorded.
	/// </summary>
	IEnumerator OpenSettings_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (false);
		settings_Gui.thisPanel.SetActive (true);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.Settings_Gui);
	}

	/// <summary>
	/// Same pattern in reverse, ending in CanQuit because the main menu is showing again.
	/// </summary>
	IEnumerator CloseSettings_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (true);
		settings_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
	
	void OpenAIDifficulty ()
	{
		StopCoroutine ("OpenAIDifficulty_CR");
		StartCoroutine ("OpenAIDifficulty_CR");
	}
	
	/// <summary>
	/// The saved popup flag is the inverse of the not-show-again toggle. Play runs at once and the
	/// prompt fades afterwards, so the player spawns behind it. Escape on the prompt also lands
	/// here and starts the run.
	/// </summary>
	void CloseAIDifficulty ()
	{
		PlayerPrefs_Settings.SaveCanShowAIPopUp (!aiDifficulty_Gui.notShowAgain_Toggle.isOn);
		Play();
		StopCoroutine ("CloseAIDifficulty_CR");
		StartCoroutine ("CloseAIDifficulty_CR");
	}

	IEnumerator OpenAIDifficulty_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (false);
		aiDifficulty_Gui.thisPanel.SetActive (true);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		// Recording AIDifficulty lets Escape act like the OK button.
		SetWhichGuiIsOpen(WhichGuiIsOpen.AIDifficulty);
	}
	
	/// <summary>
	/// Fades the prompt itself rather than the overlay, then restores its alpha and interactable
	/// state for the next showing before fading the HUD in.
	/// </summary>
	IEnumerator CloseAIDifficulty_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		//AIDifficulty
		aiDifficulty_Gui.thisCanvasGroup.interactable = false;

		float t = 0.0f;
		float lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			aiDifficulty_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		aiDifficulty_Gui.thisPanel.SetActive (false);
		aiDifficulty_Gui.thisCanvasGroup.interactable = true;
		aiDifficulty_Gui.thisCanvasGroup.alpha = 1.0f;
		
		//GameGui
		gameUi_Manager.game_Gui.thisPanel.SetActive (true);
		gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;

		t = 0.0f;
		lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}

		animation_Gui.thisPanel.SetActive (false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	//InAppGui
	void OpenInAppGui ()
	{
		StopCoroutine ("OpenInAppGui_CR");
		StartCoroutine ("OpenInAppGui_CR");
	}

	void CloseInAppGui ()
	{
		StopCoroutine ("CloseInAppGui_CR");
		StartCoroutine ("CloseInAppGui_CR");
	}

	IEnumerator OpenInAppGui_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (false);
		inApp_Gui.thisPanel.SetActive (true);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.InApp_Gui);
	}

	IEnumerator CloseInAppGui_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (true);
		inApp_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	////////////////////////////////////////////////////ShopSelect////////////////////////////////////////////////////

	//ShopSelect
	void OpenShopSelect()
	{
		// Percent labels are refreshed before the screen fades in, so they reflect unlocks made
		// since it was last open.
		SetPercentTexts ();
		StopCoroutine ("OpenShopSelect_CR");
		StartCoroutine ("OpenShopSelect_CR");
	}
	
	void CloseShopSelect()
	{
		StopCoroutine ("CloseShopSelect_CR");
		StartCoroutine ("CloseShopSelect_CR");
	}
	
	IEnumerator OpenShopSelect_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (false);
		shopSelect_Gui.thisPanel.SetActive (true);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.ShopSelect_Gui);
	}
	
	IEnumerator CloseShopSelect_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.25f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (true);
		shopSelect_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
	
	//Shop
	void SetSelectedShop(ShopSelected shop)
	{
		// OpenShop starts a coroutine that swaps panels only after the overlay has faded in, so
		// the setup below is done before the shop becomes visible.
		OpenShop ();

		// All three views and unlock buttons are hidden first, then one category's set is shown,
		// so only one stays visible.
		shop_Gui.scrollViewClassic.gameObject.SetActive (false);
		shop_Gui.scrollViewLegendary.gameObject.SetActive (false);
		shop_Gui.scrollViewHats.gameObject.SetActive (false);

		shop_Gui.unlockClassic.gameObject.SetActive (false);
		shop_Gui.unlockLegendary.gameObject.SetActive (false);
		shop_Gui.unlockHats.gameObject.SetActive (false);

		if (shop == ShopSelected.Classic) 
		{
			// The scroll container is pointed at the chosen view, so dragging moves that
			// category's grid.
			shop_Gui.maskScroll.content = shop_Gui.scrollViewClassic;
			shop_Gui.scrollViewClassic.gameObject.SetActive (true);
			shop_Gui.unlockClassic.gameObject.SetActive (true);
			shop_Gui.title_Txt.text = "Classic";
		} 
		else if (shop == ShopSelected.Legendary) 
		{
			shop_Gui.maskScroll.content = shop_Gui.scrollViewLegendary;
			shop_Gui.scrollViewLegendary.gameObject.SetActive (true);
			shop_Gui.unlockLegendary.gameObject.SetActive (true);
			shop_Gui.title_Txt.text = "Stylish";
		} 
		else if (shop == ShopSelected.Hats) 
		{
			shop_Gui.maskScroll.content = shop_Gui.scrollViewHats;
			shop_Gui.scrollViewHats.gameObject.SetActive (true);
			shop_Gui.unlockHats.gameObject.SetActive (true);
			shop_Gui.title_Txt.text = "Awesome";
		}

		// Once the combined bundle is bought, no category unlock button shows, whichever category
		// was picked.
		if (!PlayerPrefs_Saves.LoadLockedPlayers ()) 
		{
			shop_Gui.unlockClassic.gameObject.SetActive (false);
			shop_Gui.unlockLegendary.gameObject.SetActive (false);
			shop_Gui.unlockHats.gameObject.SetActive (false);
		}
	}

	//Percents
	void SetPercentTexts ()
	{
		// Labels use F0 formatting, so a value of 66.67 reads 67%.
		shopSelect_Gui.classicPercent_Txt.text = PercentUnlockedClassic ().ToString ("F0") + "%";
		shopSelect_Gui.legendaryPercent_Txt.text = PercentUnlockedLegendary ().ToString ("F0") + "%";
		shopSelect_Gui.hatsPercent_Txt.text = PercentUnlockedHats ().ToString ("F0") + "%";
	}
	
	//Shop
	void OpenShop ()
	{
		// The balance is refreshed first so the shop shows the saved amount.
		SetConsumablesTexts ();
		StopCoroutine ("OpenShop_CR");
		StartCoroutine ("OpenShop_CR");
	}
	
	void CloseShop ()
	{
		// Percent labels are refreshed because buying in the shop changes them; control then
		// returns to the category select screen.
		SetPercentTexts ();
		StopCoroutine ("CloseShop_CR");
		StartCoroutine ("CloseShop_CR");
	}
	
	/// <summary>
	/// Same overlay pattern with 0.3 s fades, going from the select screen to the shop.
	/// </summary>
	IEnumerator OpenShop_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		shopSelect_Gui.thisPanel.SetActive (false);
		shop_Gui.thisPanel.SetActive (true);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.Shop_Gui);
	}
	
	/// <summary>
	/// Back from the shop returns to the select screen, so the state ends as ShopSelect_Gui rather
	/// than CanQuit.
	/// </summary>
	IEnumerator CloseShop_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		shopSelect_Gui.thisPanel.SetActive (true);
		shop_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.ShopSelect_Gui);
	}

	//Close Shop After Select
	void CloseShopAfterSelect ()
	{
		StopCoroutine ("CloseShopAfterSelect_CR");
		StartCoroutine ("CloseShopAfterSelect_CR");
	}

	/// <summary>
	/// Used after picking an owned item: goes from the shop straight to the main menu, skipping the
	/// select screen.
	/// </summary>
	IEnumerator CloseShopAfterSelect_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (true);
		shop_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
	
	//Open Shop After Unlock
	void OpenShopAfterUnlock ()
	{
		StopCoroutine ("OpenShopAfterUnlock_CR");
		StartCoroutine ("OpenShopAfterUnlock_CR");
	}
	
	/// <summary>
	/// After a purchase the shop gives way to the unlock screen with its camera switched on. The
	/// camera stays on until CloseShopAfterUnlock_CR turns it off.
	/// </summary>
	IEnumerator OpenShopAfterUnlock_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}

		shopUnlock_Gui.thisPanel.SetActive (true);
		shopUnlock_Gui.unlockCamera.SetActive (true);
		shop_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);
		
		SetWhichGuiIsOpen(WhichGuiIsOpen.ShopUnlock_Gui);
	}
	
	//Close Shop After Unlock
	void CloseShopAfterUnlock()
	{
		StopCoroutine ("CloseShopAfterUnlock_CR");
		StartCoroutine ("CloseShopAfterUnlock_CR");
	}

	/// <summary>
	/// Returns from the unlock screen straight to the main menu and turns the unlock camera off.
	/// </summary>
	IEnumerator CloseShopAfterUnlock_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		shopUnlock_Gui.thisPanel.SetActive (false);
		shopUnlock_Gui.unlockCamera.SetActive (false);
		
		main_Gui.thisPanel.SetActive (true);
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);
		
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	//All the Items
	void ShopClassic_Initialize()
	{
		// Builds the Classic grid once at Start. The content height is sized for the rows, then
		// one clone of shop_Gui.btn1_Row1 per item is placed three to a row, wired to
		// Unlock_Selected and registered in UnLockedImagesClassic. The Legendary and Hats builders
		// repeat this with their own arrays, views and lists.
		int numberOfPlayers = playerPrefs_Players.Players_SetUp.Length;

		//Resize ScrollBar
		Vector2 contentBoxSize = shop_Gui.scrollViewClassic.rect.size;
		int columns = 3;

		// Height is twice the absolute first-row Y plus one btnDiffY per extra row, and rows works
		// out to ceil(n/3) - 1. For 7 items, 7/3 = 2 and 7 % 3 = 1, giving 2 extra rows. For 6
		// items, 6/3 = 2 minus 1 gives 1. For 0 items it is -1 and the loop adds nothing.
		float finalSizeY = 2.0f * Mathf.Abs (shop_Gui.btnY);
		int rows = numberOfPlayers;
		rows /= columns;
		if (numberOfPlayers % columns == 0) 
		{
			rows -= 1;
		}
		for (int i = 0; i < rows; i++) 
		{
			finalSizeY += shop_Gui.btnDiffY;
		}

		// The content is never smaller than the visible box, so a short list still fills the view.
		if (finalSizeY <= contentBoxSize.y) 
		{
			finalSizeY = contentBoxSize.y;
		}

		shop_Gui.scrollViewClassic.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, contentBoxSize.x);
		shop_Gui.scrollViewClassic.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, finalSizeY);
		////////////////////

		int currentColumn = 0;
		float skinPosX = 0.0f;
		float skinPosY = shop_Gui.btnY;

		for (int i = 0; i < numberOfPlayers; i++) 
		{
			// Column X comes from the item index: remainders 0, 1 and 2 pick btn1PosX, btn2PosX
			// and btn3PosX. currentColumn counts buttons placed in the row, and at 3 Y steps down
			// by btnDiffY. Item 3 therefore starts row two at btnY - btnDiffY, and item 6 starts
			// row three at btnY - 2 * btnDiffY.
			if (i  % columns == 0) 
			{
				skinPosX = shop_Gui.btn1PosX;
			}
			else if(i  % columns == 1)
			{
				skinPosX = shop_Gui.btn2PosX;
			}
			else if(i  % columns == 2)
			{
				skinPosX = shop_Gui.btn3PosX;
			}

			if (currentColumn == columns) 
			{
				skinPosY -= shop_Gui.btnDiffY;
				currentColumn = 0;
			}

			//Create the Button
			GameObject button = Instantiate (shop_Gui.btn1_Row1.gameObject); 
			// SetParent with worldPositionStays true keeps the clone's world placement, but
			// localPosition is overwritten below anyway.
			button.transform.SetParent (shop_Gui.scrollViewClassic.transform, true);
			button.SetActive (true);
			
			//Set its name
			button.name = "Button " + playerPrefs_Players.Players_SetUp [i].columnName;
			
			//Find the Images
			Button tempButton = button.GetComponent<Button> ();
			// Children are picked by position in the depth-first list from
			// GetComponentsInChildren. The list includes the button itself at 0 and, because of
			// the true argument, inactive children. Indices 2, 3 and 5 therefore depend on the
			// template's hierarchy order.
			Image imageBkg = button.GetComponentsInChildren<Transform> (true) [2].gameObject.GetComponent<Image> ();
			GameObject unLockItems = button.GetComponentsInChildren<Transform> (true) [3].gameObject;
			Image unLockImage = unLockItems.GetComponent<Image> ();
			TextMeshProUGUI textPrice = button.GetComponentsInChildren<Transform> (true) [5].gameObject.GetComponent<TextMeshProUGUI> ();
			// Added in item order, so index i of the list matches index i of Players_SetUp.
			UnLockedImagesClassic.Add (unLockItems);
			
			// A fresh local per iteration gives each listener its own player and overlay. A lambda
			// capturing the for-loop variable i would see its final value in every button.
			PlayersSetUp player = playerPrefs_Players.Players_SetUp [i]; //Mono Behaviours are ignored in arguments
			tempButton.onClick.AddListener (() => {
				Unlock_Selected (player, unLockItems, unLockImage);
			});
			// The background takes the item's shop sprite. Below, only the exact statuses unlocked
			// and locked change the overlay; any other status leaves its active state unchanged.
			imageBkg.sprite = player.shopSprite;
	
			//Check if unlocked or locked
			if (player.status.Equals ("unlocked")) 
			{
				unLockItems.SetActive (false);
			} 
			else if (player.status.Equals ("locked")) 
			{
				unLockItems.SetActive (true);
			}
	
			textPrice.text = string.Empty + player.price;
			
			//Set the Size
			RectTransform rect = button.GetComponent<RectTransform> ();
			// Every clone is sized to shop_Gui.btn_Size whatever the template's own size.
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);

			//Set the Position
			rect.localPosition = new Vector3 (skinPosX, skinPosY, 0.0f);			
			
			currentColumn += 1;
		}
	}

	//All the Items
	void ShopLegendary_Initialize()
	{
		// Same layout and wiring as ShopClassic_Initialize, over PlayersLegendary_SetUp into
		// scrollViewLegendary and UnLockedImagesLegendary.
		int numberOfPlayers = playerPrefs_Players.PlayersLegendary_SetUp.Length;
		
		//Resize ScrollBar
		Vector2 contentBoxSize = shop_Gui.scrollViewLegendary.rect.size;
		int columns = 3;
		
		float finalSizeY = 2.0f * Mathf.Abs (shop_Gui.btnY);
		int rows = numberOfPlayers;
		rows /= columns;
		if (numberOfPlayers % columns == 0) 
		{
			rows -= 1;
		}
		for (int i = 0; i < rows; i++) 
		{
			finalSizeY += shop_Gui.btnDiffY;
		}
		
		if (finalSizeY <= contentBoxSize.y) 
		{
			finalSizeY = contentBoxSize.y;
		}
		
		shop_Gui.scrollViewLegendary.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, contentBoxSize.x);
		shop_Gui.scrollViewLegendary.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, finalSizeY);
		////////////////////
		
		int currentColumn = 0;
		float skinPosX = 0.0f;
		float skinPosY = shop_Gui.btnY;
		
		for (int i = 0; i < numberOfPlayers; i++) 
		{
			if (i  % columns == 0) 
			{
				skinPosX = shop_Gui.btn1PosX;
			}
			else if(i  % columns == 1)
			{
				skinPosX = shop_Gui.btn2PosX;
			}
			else if(i  % columns == 2)
			{
				skinPosX = shop_Gui.btn3PosX;
			}
			
			if (currentColumn == columns) 
			{
				skinPosY -= shop_Gui.btnDiffY;
				currentColumn = 0;
			}
			
			//Create the Button
			GameObject button = Instantiate (shop_Gui.btn1_Row1.gameObject); 
			button.transform.SetParent (shop_Gui.scrollViewLegendary.transform, true);
			button.SetActive (true);
			
			//Set its name
			button.name = "Button " + playerPrefs_Players.PlayersLegendary_SetUp [i].columnName;
			
			//Find the Images
			Button tempButton = button.GetComponent<Button> ();
			Image imageBkg = button.GetComponentsInChildren<Transform> (true) [2].gameObject.GetComponent<Image> ();
			GameObject unLockItems = button.GetComponentsInChildren<Transform> (true) [3].gameObject;
			Image unLockImage = unLockItems.GetComponent<Image> ();
			TextMeshProUGUI textPrice = button.GetComponentsInChildren<Transform> (true) [5].gameObject.GetComponent<TextMeshProUGUI> ();
			UnLockedImagesLegendary.Add (unLockItems);
			
			PlayersSetUp player = playerPrefs_Players.PlayersLegendary_SetUp [i]; //Mono Behaviours are ignored in arguments
			tempButton.onClick.AddListener (() => {
				Unlock_Selected (player, unLockItems, unLockImage);
			});
			imageBkg.sprite = player.shopSprite;
			
			//Check if unlocked or locked
			if (player.status.Equals ("unlocked")) 
			{
				unLockItems.SetActive (false);
			} 
			else if (player.status.Equals ("locked")) 
			{
				unLockItems.SetActive (true);
			}
			
			textPrice.text = string.Empty + player.price;
			
			//Set the Size
			RectTransform rect = button.GetComponent<RectTransform> ();
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);
			
			//Set the Position
			rect.localPosition = new Vector3 (skinPosX, skinPosY, 0.0f);			
			
			currentColumn += 1;
		}
	}

	//All the Items
	void ShopHats_Initialize()
	{
		// Same layout and wiring as ShopClassic_Initialize, over PlayersHats_SetUp into
		// scrollViewHats and UnLockedImagesHats.
		int numberOfPlayers = playerPrefs_Players.PlayersHats_SetUp.Length;
		
		//Resize ScrollBar
		Vector2 contentBoxSize = shop_Gui.scrollViewHats.rect.size;
		int columns = 3;
		
		float finalSizeY = 2.0f * Mathf.Abs (shop_Gui.btnY);
		int rows = numberOfPlayers;
		rows /= columns;
		if (numberOfPlayers % columns == 0) 
		{
			rows -= 1;
		}
		for (int i = 0; i < rows; i++) 
		{
			finalSizeY += shop_Gui.btnDiffY;
		}
		
		if (finalSizeY <= contentBoxSize.y) 
		{
			finalSizeY = contentBoxSize.y;
		}
		
		shop_Gui.scrollViewHats.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, contentBoxSize.x);
		shop_Gui.scrollViewHats.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, finalSizeY);
		////////////////////
		
		int currentColumn = 0;
		float skinPosX = 0.0f;
		float skinPosY = shop_Gui.btnY;
		
		for (int i = 0; i < numberOfPlayers; i++) 
		{
			if (i  % columns == 0) 
			{
				skinPosX = shop_Gui.btn1PosX;
			}
			else if(i  % columns == 1)
			{
				skinPosX = shop_Gui.btn2PosX;
			}
			else if(i  % columns == 2)
			{
				skinPosX = shop_Gui.btn3PosX;
			}
			
			if (currentColumn == columns) 
			{
				skinPosY -= shop_Gui.btnDiffY;
				currentColumn = 0;
			}
			
			//Create the Button
			GameObject button = Instantiate (shop_Gui.btn1_Row1.gameObject); 
			button.transform.SetParent (shop_Gui.scrollViewHats.transform, true);
			button.SetActive (true);
			
			//Set its name
			button.name = "Button " + playerPrefs_Players.PlayersHats_SetUp [i].columnName;
			
			//Find the Images
			Button tempButton = button.GetComponent<Button> ();
			Image imageBkg = button.GetComponentsInChildren<Transform> (true) [2].gameObject.GetComponent<Image> ();
			GameObject unLockItems = button.GetComponentsInChildren<Transform> (true) [3].gameObject;
			Image unLockImage = unLockItems.GetComponent<Image> ();
			TextMeshProUGUI textPrice = button.GetComponentsInChildren<Transform> (true) [5].gameObject.GetComponent<TextMeshProUGUI> ();
			UnLockedImagesHats.Add (unLockItems);
			
			PlayersSetUp player = playerPrefs_Players.PlayersHats_SetUp [i]; //Mono Behaviours are ignored in arguments
			tempButton.onClick.AddListener (() => {
				Unlock_Selected (player, unLockItems, unLockImage);
			});
			imageBkg.sprite = player.shopSprite;
			
			//Check if unlocked or locked
			if (player.status.Equals ("unlocked")) 
			{
				unLockItems.SetActive (false);
			} 
			else if (player.status.Equals ("locked")) 
			{
				unLockItems.SetActive (true);
			}
			
			textPrice.text = string.Empty + player.price;
			
			//Set the Size
			RectTransform rect = button.GetComponent<RectTransform> ();
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);
			rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);
			
			//Set the Position
			rect.localPosition = new Vector3 (skinPosX, skinPosY, 0.0f);			
			
			currentColumn += 1;
		}
	}

	/// <summary>
	/// Handles a tap on any shop item. An owned item is selected and the shop closes to the main
	/// menu. A locked item is bought when the saved balance covers its price; the balance is
	/// lowered, the unlock saved, and the unlock screen opened. Otherwise the lock image flashes
	/// and the cancel sound plays. Both success paths then refresh balances, save the selection and
	/// swap the shown body.
	/// </summary>
	void Unlock_Selected(PlayersSetUp value, GameObject unLockItems, Image Unlock_Img)
	{
		bool done = false;

		//Purchased
		if (value.status.Equals ("unlocked")) 
		{
			done = true;
			audio_Manager.PlayerSelect();
			CloseShopAfterSelect();
		} 
		//Locked
		else if (value.status.Equals ("locked")) 
		{
			if (PlayerPrefs_Saves.LoadConsumables () >= value.price)//Can BUY
			{
				// Called with the negated price; SaveGameOver and RewardedCompleted make the same
				// call with earned amounts.
				PlayerPrefs_Saves.SaveConsumables (-value.price);
				PlayerPrefs_Players.UnLockPlayer (value.columnName);
				unLockItems.SetActive (false);
				// The in-memory status changes too, so a second tap on this button takes the owned
				// branch.
				value.status = "unlocked";

				done = true;
				audio_Manager.PlayerBuy();

				OpenShopAfterUnlock ();
			} 
			else if (PlayerPrefs_Saves.LoadConsumables () < value.price)//Cannot BUY
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				
				audio_Manager.PlayerCancel();
			}
		}
		
		// A purchase also selects the item, so buying equips it at once.
		if (done) 
		{
			SetConsumablesTexts ();
			PlayerPrefs_Players.SaveSelectedPlayer_Name (value.columnName);
			SetSelectedBody ();
		}
	}

	/// <summary>
	/// Flashes the image to failBuyTarget over 0.1 s and back to failBuyStart over another 0.1 s,
	/// about six frames each way at 60 frames per second. It is started directly rather than by
	/// name, so repeated taps each run to the end.
	/// </summary>
	IEnumerator FailBuy_CR (Image image)
	{
		Color startColor = shop_Gui.failBuyStart;
		Color targetColor = shop_Gui.failBuyTarget;
		
		float t = 0.0f;
		float lerpDuration = 0.1f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			image.color = Color.Lerp (startColor, targetColor, t);
			yield return null;
		}
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			image.color = Color.Lerp (targetColor, startColor, t);
			yield return null;
		}
	}

	//Set the Selected Body
	void SetSelectedBody()
	{
		//Find if the PlayerName is correct
		string playerName = PlayerPrefs_Players.LoadSelectedPlayer_Name();
		string foundPlayerName = null;
		bool nameFound = false;

		for (int i = 0; i < playerPrefs_Players.AllShopPlayers.Count; i++) 
		{
			if (playerPrefs_Players.AllShopPlayers[i].columnName.Equals (playerName)) 
			{
				foundPlayerName = playerPrefs_Players.AllShopPlayers[i].columnName;
				nameFound = true;
				break;
			}
		}

		//Not found
		if (!nameFound) 
		{
			// A saved name not found in AllShopPlayers falls back to its first entry. That entry
			// is also saved, so later launches find it.
			PlayerPrefs_Players.SaveSelectedPlayer_Name(playerPrefs_Players.AllShopPlayers[0].columnName);
			foundPlayerName = playerPrefs_Players.AllShopPlayers[0].columnName;
			print ("No Player Found");
		}

		// Both the in-game player and the unlock screen's preview end up showing only the chosen
		// body: all bodies are hidden, then the chosen one and its children are shown. Find looks
		// for a child named exactly like columnName under Mesh and Bodies.
		DeactivateChilds (gameController.player.Find("Mesh").Find("Bodies"));
		ActivateChilds (gameController.player.Find("Mesh").Find("Bodies").Find (foundPlayerName));

		DeactivateChilds (shopUnlock_Gui.shopPlayer.transform.Find("Mesh").Find("Bodies"));
		ActivateChilds (shopUnlock_Gui.shopPlayer.transform.Find("Mesh").Find("Bodies").Find (foundPlayerName));

		// The rotation type for the chosen body is applied once it is active, then
		// InitiazeTransforms is called on the same references manager.
		gameController.player.GetComponent<AllReferencesManager>().SetRotationType (playerPrefs_Players.ReturnRotateType (foundPlayerName), gameController.player.Find("Mesh").Find("Bodies").Find (foundPlayerName));
		gameController.player.GetComponent<AllReferencesManager>().InitiazeTransforms ();
	}

	/// <summary>
	/// Starts at index 1 because GetComponentsInChildren lists parent itself at 0. Parent stays
	/// active while each descendant is hidden.
	/// </summary>
	void DeactivateChilds (Transform parent)
	{
		Transform[] allChildren = parent.GetComponentsInChildren<Transform> (true);
		for (int i = 1; i < allChildren.Length; i++) 
		{
			allChildren[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts at 0, so parent is activated along with each descendant.
	/// </summary>
	void ActivateChilds (Transform parent)
	{
		Transform[] allChildren = parent.GetComponentsInChildren<Transform> (true);
		for (int i = 0; i < allChildren.Length; i++) 
		{
			allChildren[i].gameObject.SetActive(true);
		}
	}

	//Percent Unlocked
	float PercentUnlockedClassic ()
	{
		// An active overlay counts as locked. With 9 items and 3 overlays showing, (9 - 3) / 9 *
		// 100 = 66.67. The Legendary and Hats versions do the same over their own lists.
		int lockedCounter = 0;
		for (int i = 0; i < UnLockedImagesClassic.Count; i++) {
			if(UnLockedImagesClassic[i].activeSelf)
			{
				lockedCounter++;	
			}
		}

		return (((float)UnLockedImagesClassic.Count - (float)lockedCounter) / (float)UnLockedImagesClassic.Count) * 100.0f;
	}

	float PercentUnlockedLegendary ()
	{
		int lockedCounter = 0;
		for (int i = 0; i < UnLockedImagesLegendary.Count; i++) {
			if(UnLockedImagesLegendary[i].activeSelf)
			{
				lockedCounter++;	
			}
		}

		return (((float)UnLockedImagesLegendary.Count - (float)lockedCounter) / (float)UnLockedImagesLegendary.Count) * 100.0f;
	}

	float PercentUnlockedHats ()
	{
		int lockedCounter = 0;
		for (int i = 0; i < UnLockedImagesHats.Count; i++) {
			if(UnLockedImagesHats[i].activeSelf)
			{
				lockedCounter++;	
			}
		}

		return (((float)UnLockedImagesHats.Count - (float)lockedCounter) / (float)UnLockedImagesHats.Count) * 100.0f;
	}

	////////////////////////////////////////////////////UpgradeStats////////////////////////////////////////////////////
	
	//UpgradeStats
	void OpenUpgradeStats ()
	{
		// Balance and rows are refreshed before the fade, so prices and Maxed marks match the
		// save.
		SetConsumablesTexts ();
		SetUpgradeValues ();
		StopCoroutine ("OpenUpgradeStats_CR");
		StartCoroutine ("OpenUpgradeStats_CR");
	}
	
	void CloseUpgradeStats ()
	{
		StopCoroutine ("CloseUpgradeStats_CR");
		StartCoroutine ("CloseUpgradeStats_CR");
	}
	
	IEnumerator OpenUpgradeStats_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (false);
		upgradeStas_Gui.thisPanel.SetActive (true);	
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.UpgradeStats_Gui);
	}
	
	IEnumerator CloseUpgradeStats_CR ()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		animation_Gui.thisPanel.SetActive (true);
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		
		main_Gui.thisPanel.SetActive (true);
		upgradeStas_Gui.thisPanel.SetActive (false);
		
		t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		animation_Gui.thisPanel.SetActive (false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
	
	//Stats
	void UpgradeHealthStat(Image Unlock_Img)
	{
		// nextLevel indexes UpgradeStats.prices, so a saved level of 0 charges prices[1]. When
		// nextLevel reaches prices.Length the stat is already at the top, and the button flashes
		// instead. With 6 prices, saved levels run 0 to 5, five purchases in all. The other
		// Upgrade methods differ only in the saved level they read and write.
		int nextLevel = PlayerPrefs_Saves.LoadHealthLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				// The balance is lowered and the new level saved before one flush. Then both the
				// rows and the shown balance are rebuilt.
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveHealthLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeHealStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadHealLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveHealLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeSpeedStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadSpeedLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveSpeedLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeBodyDamageStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadBodyDamageLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveBodyDamageLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeDamageStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadDamageLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveDamageLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeAttackSpeedStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadAttackSpeedLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveAttackSpeedLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeBulletSpeedStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadBulletSpeedLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveBulletSpeedLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	void UpgradeBulletPenetrationStat(Image Unlock_Img)
	{
		int nextLevel = PlayerPrefs_Saves.LoadBulletPenetrationLvL () + 1;
		if (nextLevel >= UpgradeStats.prices.Length) //MAXED
		{
			StartCoroutine(FailBuy_CR(Unlock_Img));
			audio_Manager.PlayerCancel();
		}
		else
		{
			int price = UpgradeStats.prices[nextLevel];
			if(PlayerPrefs_Saves.LoadConsumables() >= price) //Can Buy
			{
				PlayerPrefs_Saves.SaveConsumables(-price);
				PlayerPrefs_Saves.SaveBulletPenetrationLvL(nextLevel);
				PlayerPrefs.Save();
				SetUpgradeValues ();
				SetConsumablesTexts ();
			}
			else
			{
				StartCoroutine(FailBuy_CR(Unlock_Img));
				audio_Manager.PlayerCancel();
			}
		}
	}
	
	/// <summary>
	/// Each row works from current = saved level + 1. A row is Maxed once current reaches
	/// prices.Length, and the max-stats flag forces every row there. Otherwise the row shows three
	/// values: the base stat from simpleCannon plus the bonus at the saved level, the gain to the
	/// next bonus, and prices[current], the index the Upgrade methods charge.
	/// </summary>
	void SetUpgradeValues()
	{
		int currentLevelHealth = PlayerPrefs_Saves.LoadHealthLvL () + 1;
		int currentLevelHeal = PlayerPrefs_Saves.LoadHealLvL () + 1;
		int currentLevelSpeed = PlayerPrefs_Saves.LoadSpeedLvL () + 1;
		int currentLevelBodyDamage = PlayerPrefs_Saves.LoadBodyDamageLvL () + 1;
		int currentLevelDamage = PlayerPrefs_Saves.LoadDamageLvL () + 1;
		int currentLevelAttackSpeed = PlayerPrefs_Saves.LoadAttackSpeedLvL () + 1;
		int currentLevelBulletSpeed = PlayerPrefs_Saves.LoadBulletSpeedLvL () + 1;
		int currentLevelBulletPenetration = PlayerPrefs_Saves.LoadBulletPenetrationLvL () + 1;

		if (PlayerPrefs_Saves.LoadAreStatsMaxed ()) {
			int maxedLevel = UpgradeStats.prices.Length;
			currentLevelHealth = maxedLevel;		
			currentLevelHeal = maxedLevel;		
			currentLevelSpeed = maxedLevel;		
			currentLevelBodyDamage = maxedLevel;		
			currentLevelDamage = maxedLevel;		
			currentLevelAttackSpeed = maxedLevel;		
			currentLevelBulletSpeed = maxedLevel;		
			currentLevelBulletPenetration = maxedLevel;		
		}

		//Health
		if (currentLevelHealth >= UpgradeStats.prices.Length) //MAXED
		{
			// Only the Maxed branch touches the upgrade button and the check mark; the other
			// branch leaves them as they are.
			float currentStat = upgradeStas_Gui.simpleCannon.maxHealth + UpgradeStats.ReturnHealthValue(currentLevelHealth - 1);
			
			upgradeStas_Gui.HealthValues.info_Txt.text = "Health : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.HealthValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.HealthValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.maxHealth + UpgradeStats.ReturnHealthValue(currentLevelHealth - 1);
			// Worked example: with a base maxHealth of 100, ReturnHealthValue(0) = 0 and
			// ReturnHealthValue(1) = 20, a saved level of 0 shows Health : 100.0 +20.0 and the
			// price prices[1].
			float upgradeStat = upgradeStas_Gui.simpleCannon.maxHealth + UpgradeStats.ReturnHealthValue(currentLevelHealth) - currentStat;
			
			upgradeStas_Gui.HealthValues.info_Txt.text = "Health : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.HealthValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelHealth];			
		}
		
		//Heal
		if (currentLevelHeal >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.healthRegen + UpgradeStats.ReturnHealValue(currentLevelHeal - 1);
			
			upgradeStas_Gui.HealValues.info_Txt.text = "Heal : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.HealValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.HealValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.healthRegen + UpgradeStats.ReturnHealValue(currentLevelHeal - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.healthRegen + UpgradeStats.ReturnHealValue(currentLevelHeal) - currentStat;
			
			upgradeStas_Gui.HealValues.info_Txt.text = "Heal : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.HealValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelHeal];			
		}
		
		//Speed
		if (currentLevelSpeed >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.movementSpeed + UpgradeStats.ReturnSpeedValue(currentLevelSpeed - 1);
			
			upgradeStas_Gui.SpeedValues.info_Txt.text = "Speed : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.SpeedValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.SpeedValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.movementSpeed + UpgradeStats.ReturnSpeedValue(currentLevelSpeed - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.movementSpeed + UpgradeStats.ReturnSpeedValue(currentLevelSpeed) - currentStat;
			
			upgradeStas_Gui.SpeedValues.info_Txt.text = "Speed : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.SpeedValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelSpeed];			
		}
		
		//BodyDamage
		if (currentLevelBodyDamage >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bodyDamange + UpgradeStats.ReturnBodyDamageValue(currentLevelBodyDamage - 1);
			
			upgradeStas_Gui.BodyDamageValues.info_Txt.text = "Body Damage : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.BodyDamageValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.BodyDamageValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bodyDamange + UpgradeStats.ReturnBodyDamageValue(currentLevelBodyDamage - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.bodyDamange + UpgradeStats.ReturnBodyDamageValue(currentLevelBodyDamage) - currentStat;
			
			upgradeStas_Gui.BodyDamageValues.info_Txt.text = "BodyDamage : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.BodyDamageValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelBodyDamage];			
		}
		
		//Damage
		if (currentLevelDamage >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bulletDamage + UpgradeStats.ReturnDamageValue(currentLevelDamage - 1);
			
			upgradeStas_Gui.DamageValues.info_Txt.text = "Damage : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.DamageValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.DamageValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bulletDamage + UpgradeStats.ReturnDamageValue(currentLevelDamage - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.bulletDamage + UpgradeStats.ReturnDamageValue(currentLevelDamage) - currentStat;
			
			upgradeStas_Gui.DamageValues.info_Txt.text = "Damage : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.DamageValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelDamage];			
		}
		
		//AttackSpeed
		if (currentLevelAttackSpeed >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.reload + UpgradeStats.ReturnAttackSpeedValue(currentLevelAttackSpeed - 1);
			
			upgradeStas_Gui.AttackSpeedValues.info_Txt.text = "Attack Speed : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.AttackSpeedValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.AttackSpeedValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.reload + UpgradeStats.ReturnAttackSpeedValue(currentLevelAttackSpeed - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.reload + UpgradeStats.ReturnAttackSpeedValue(currentLevelAttackSpeed) - currentStat;
			
			upgradeStas_Gui.AttackSpeedValues.info_Txt.text = "Attack Speed : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.AttackSpeedValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelAttackSpeed];			
		}
		
		//BulletSpeed
		if (currentLevelBulletSpeed >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bulletSpeed + UpgradeStats.ReturnBulletSpeedValue(currentLevelBulletSpeed - 1);
			
			upgradeStas_Gui.BulletSpeedValues.info_Txt.text = "Bullet Speed : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.BulletSpeedValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.BulletSpeedValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.bulletSpeed + UpgradeStats.ReturnBulletSpeedValue(currentLevelBulletSpeed - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.bulletSpeed + UpgradeStats.ReturnBulletSpeedValue(currentLevelBulletSpeed) - currentStat;
			
			upgradeStas_Gui.BulletSpeedValues.info_Txt.text = "Bullet Speed : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.BulletSpeedValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelBulletSpeed];			
		}
		
		//BulletPenetration
		if (currentLevelBulletPenetration >= UpgradeStats.prices.Length) //MAXED
		{
			float currentStat = upgradeStas_Gui.simpleCannon.penetration + UpgradeStats.ReturnBulletPenetrationValue(currentLevelBulletPenetration - 1);
			
			upgradeStas_Gui.BulletPenetrationValues.info_Txt.text = "Bullet Penetration : " + currentStat.ToString ("F1") + "  <color=red>Maxed</color>";
			upgradeStas_Gui.BulletPenetrationValues.upgrade_Btn.gameObject.SetActive(false);
			upgradeStas_Gui.BulletPenetrationValues.check_Img.gameObject.SetActive(true);
		}
		else
		{
			float currentStat = upgradeStas_Gui.simpleCannon.penetration + UpgradeStats.ReturnBulletPenetrationValue(currentLevelBulletPenetration - 1);
			float upgradeStat = upgradeStas_Gui.simpleCannon.penetration + UpgradeStats.ReturnBulletPenetrationValue(currentLevelBulletPenetration) - currentStat;
			
			upgradeStas_Gui.BulletPenetrationValues.info_Txt.text = "Bullet Penetration : " + currentStat.ToString ("F1") + "  <color=red>+" + upgradeStat.ToString ("F1") + "</color>";
			upgradeStas_Gui.BulletPenetrationValues.price_Txt.text = string.Empty + UpgradeStats.prices[currentLevelBulletPenetration];			
		}

		//Stats Stars
		SetStars ();
	}

	/// <summary>
	/// Every star is dimmed to 0.4 alpha, then the first N are set to full. N comes from the stats
	/// manager's SetUpgradeLevels or, when stats are maxed, equals the number of stars.
	/// </summary>
	void SetStars()
	{
		float alpha = 0.4f;
		int numOfFilledStars = gameController.playerReferencesManager.statsManager.SetUpgradeLevels ();
		int numOfStars = upgradeStas_Gui.StarsCanvasGroup.Length;

		//Maxed
		if (PlayerPrefs_Saves.LoadAreStatsMaxed ()) {
			numOfFilledStars = numOfStars;
		}

		for (int i = 0; i < numOfStars; i++) 
		{
			upgradeStas_Gui.StarsCanvasGroup[i].alpha = alpha;
		}

		for (int i = 0; i < numOfFilledStars; i++) 
		{
			upgradeStas_Gui.StarsCanvasGroup[i].alpha = 1.0f;
		}
	}

	////////////////////////////////////////////////////GameOver////////////////////////////////////////////////////
	//Save GameOver
	public void SaveGameOver()
	{
		// Passes the run's consumables to SaveConsumables, then records the score against the
		// difficulty the run used, not the UI choice. Each SaveBestScore call reports whether it
		// set a new best, which drives the HighScore badge. RANKED runs also call
		// alManager.Synchronize, and one flush at the end writes everything.
		PlayerPrefs_Saves.SaveConsumables(gameUi_Manager.Consumables);
		
		bool isAHighScore = false;
		int score = gameUi_Manager.Score;
		
		if (gameController.ReturnDifficulty () == Difficutly.BEGINNER) 
		{
			isAHighScore = PlayerPrefs_Saves.SaveBestScoreBEGINNER (score);
		}
		else if(gameController.ReturnDifficulty () == Difficutly.INTERMEDIATE) 
		{
			isAHighScore = PlayerPrefs_Saves.SaveBestScoreINTERMEDIATE (score);
		}
		else if(gameController.ReturnDifficulty () == Difficutly.RANKED) 
		{
			isAHighScore = PlayerPrefs_Saves.SaveBestScoreRANKED (score);
			alManager.Synchronize ();
		}

		if (isAHighScore) 
		{
			gameOver_Gui.HighScore.SetActive (true);
		} 
		else 
		{
			gameOver_Gui.HighScore.SetActive (false);
		}
		
		PlayerPrefs.Save ();
	}

	//Set GameOver
	public void SetGameOver()
	{
		//Interstitial
		Interstitial_AdLogic ();
		//Rewarded
		IsRewardedVideo_Available ();
	
		// Runs after SaveGameOver, so the best score shown already includes this run. The
		// interstitial and rewarded checks above come first, so the ad buttons' visibility is
		// settled before PopUpVideo reads it.
		if (gameController.ReturnDifficulty () == Difficutly.BEGINNER) 
		{
			gameOver_Gui.bestScore_Txt.text = "Best  " +  PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreBEGINNER ());
			gameOver_Gui.difficultyImage.sprite = gameOver_Gui.beginner;
		}
		else if(gameController.ReturnDifficulty () == Difficutly.INTERMEDIATE) 
		{
			gameOver_Gui.bestScore_Txt.text = "Best  " +  PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreINTERMEDIATE ());
			gameOver_Gui.difficultyImage.sprite = gameOver_Gui.intermediate;
		}
		else if(gameController.ReturnDifficulty () == Difficutly.RANKED) 
		{
			gameOver_Gui.bestScore_Txt.text = "Best  " +  PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreRANKED ());
			gameOver_Gui.difficultyImage.sprite = gameOver_Gui.ranked;
		}
		gameOver_Gui.score_Txt.text = "Score  " +  PrettyScore.BeautifyScore(gameUi_Manager.Score);
		gameOver_Gui.SetRewardNumber (gameUi_Manager.Score);
	}
	
	//GameOverBegin
	public void GameOverBegin()
	{
		// Escape is ignored from here until a restart, a revive or the menu. The HUD stops taking
		// input and fades out over 0.6 s with DOTween, and GameOverEnd runs when the fade
		// completes.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

		float time = 0.6f;
		
		gameUi_Manager.game_Gui.thisCanvasGroup.interactable = false;
		gameUi_Manager.game_Gui.thisCanvasGroup.DOFade (0.0f, time).SetEase (Ease.InCirc).OnComplete (() => {
			GameOverEnd();			
		});
	}
	
	void GameOverEnd()
	{
		//Save
		SaveGameOver();
		//HUD
		SetGameOver ();
		//Close GameGui
		gameUi_Manager.game_Gui.thisPanel.SetActive(false);
		//Open GameOver
		float alphaTime = 1.2f;
		// The game-over panel waits 1 s, then over 1.2 s fades in and shrinks from 1.2 to normal
		// scale. Both tweens share the delay and easing, so they move together.
		float delay = 1.0f;
		
		gameOver_Gui.thisPanel.SetActive (true);
		gameOver_Gui.thisCanvasGroup.interactable = true;
		gameOver_Gui.thisCanvasGroup.alpha = 0.0f;
		gameOver_Gui.thisCanvasGroup.DOFade (1.0f, alphaTime).SetDelay (delay).SetEase (Ease.OutCirc);
		
		gameOver_Gui.thisRect.localScale = Vector3.one * 1.2f;
		gameOver_Gui.thisRect.DOScale (Vector3.one, alphaTime).SetDelay (delay).SetEase (Ease.OutCirc);

		//Pop Up Video
		PopUpVideo ();
	}

	/// <summary>
	/// The run's consumables were already saved in SaveGameOver, so the HUD counter is cleared
	/// before respawning. The game-over panel stops taking clicks until RestartGame_CR hides it and
	/// restores interactable.
	/// </summary>
	void Restart()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

		gameUi_Manager.Consumables = 0;
		gameOver_Gui.thisCanvasGroup.interactable = false;
		SpawnPlayerRestart ();
	}
	
	//Spawn Player Re start
	void SpawnPlayerRestart()
	{
		// Same spawn steps as SpawnPlayer, followed by the restart fade.
		bool foundPosition = false;
		while (!foundPosition) 
		{
			foundPosition = gameValues_Manager.SetPlayer (gameController.player.gameObject);
		}

		smoothCameraFollow.SetPlayer (gameController.player);
		gameController.player.gameObject.SetActive (true);
		gameController.playerReferencesManager.playerMovement.InitializeValues();

		//Animation
		RestartGame ();
	}
	
	void RestartGame()
	{
		StopCoroutine ("RestartGame_CR");
		StartCoroutine ("RestartGame_CR");
	}
	
	/// <summary>
	/// ResetAdButtons runs only after the fade, enabling both reward buttons again for the next
	/// game over.
	/// </summary>
	IEnumerator RestartGame_CR()
	{
		//Close GameOver
		float t = 0.0f;
		float lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		
		gameOver_Gui.thisPanel.SetActive (false);
		gameOver_Gui.thisCanvasGroup.interactable = true;
		gameOver_Gui.thisCanvasGroup.alpha = 1.0f;
		
		//GameGui
		gameUi_Manager.game_Gui.thisPanel.SetActive (true);
		gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;

		t = 0.0f;
		lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}

		ResetAdButtons ();
	}
	
	//Menu
	public void Menu()
	{
		// Clears both score and consumables; Restart clears only the consumables.
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

		gameUi_Manager.Score = 0;
		gameUi_Manager.Consumables = 0;
		
		StopCoroutine ("Menu_CR");
		StartCoroutine ("Menu_CR");
	}
	
	IEnumerator Menu_CR()
	{
		//Open Animation
		animation_Gui.thisPanel.SetActive (true);
		
		float t = 0.0f;
		float lerpDuration = 0.3f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			// SmoothStep eases t so the overlay starts and ends slowly; both halves use the same
			// 0.3 s.
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, Mathf.SmoothStep (0.0f, 1.0f, t));
			yield return null;
		}
		
		//Close GameOver
		gameOver_Gui.thisPanel.SetActive (false);
		
		//Open Main Menu
		main_Gui.thisPanel.SetActive (true);
		main_Gui.thisCanvasGroup.alpha = 1.0f;
		main_Gui.thisCanvasGroup.interactable = true;

		t = 0.0f;
		while (t < 1.0f) {
			
			t += Time.deltaTime / lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, Mathf.SmoothStep (0.0f, 1.0f, t));
			yield return null;
		}
		
		animation_Gui.thisPanel.SetActive (false);

		// Both reward buttons are enabled again for the next run, as at the end of RestartGame_CR.
		ResetAdButtons ();
	}

	//Revive
	public void Revive()
	{
		// Like Restart, but SpawnPlayerRevive calls playerMovement.Revive instead of
		// InitializeValues. The ad buttons are not reset afterwards, so a used revive stays
		// disabled until a Restart or Menu.
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

		gameUi_Manager.Consumables = 0;
		gameOver_Gui.thisCanvasGroup.interactable = false;
		SpawnPlayerRevive ();
	}
	
	//Spawn Player Revive
	void SpawnPlayerRevive()
	{
		bool foundPosition = false;
		while (!foundPosition) 
		{
			foundPosition = gameValues_Manager.SetPlayer (gameController.player.gameObject);
		}

		smoothCameraFollow.SetPlayer (gameController.player);
		gameController.player.gameObject.SetActive (true);
		gameController.playerReferencesManager.playerMovement.Revive ();

		//Animation
		StopCoroutine ("Revive_CR");
		StartCoroutine ("Revive_CR");
	}
	
	IEnumerator Revive_CR()
	{
		//Close GameOver
		float t = 0.0f;
		float lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		
		gameOver_Gui.thisPanel.SetActive (false);
		gameOver_Gui.thisCanvasGroup.interactable = true;
		gameOver_Gui.thisCanvasGroup.alpha = 1.0f;
		
		//GameGui
		gameUi_Manager.game_Gui.thisPanel.SetActive (true);
		gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;
		
		t = 0.0f;
		lerpDuration = 0.4f;
		while (t < 1.0f) {
			t += Time.deltaTime / lerpDuration;
			gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
	}

	//Tutorial
	void OpenTutorial()
	{
		// The tutorial opens and closes instantly, without the overlay, and sets the Escape state
		// directly.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Tutorial_Gui);
		tutorial_Gui.thisPanel.SetActive (true);
	}

	void CloseTutorial()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
		tutorial_Gui.thisPanel.SetActive (false);
	}

	void TargetTogglesGOs()
	{
		ResetTogglesGOs ();

		// The saved tab index picks the first panel: 0 controls, 1 upgrades, 2 buffs. Any other
		// value leaves every panel hidden and every tab dimmed.
		int tutorialPanel = PlayerPrefs_Settings.LoadTutorialStartMenu ();
		if (tutorialPanel == 0) 
		{
			tutorial_Gui.controlPanel.SetActive (true);
			tutorial_Gui.controlToggleCanvasGroup.alpha = 1.0f;
		} 
		else if (tutorialPanel == 1) 
		{
			tutorial_Gui.upgradesPanel.SetActive (true);
			tutorial_Gui.upgradesToggleCanvasGroup.alpha = 1.0f;
		} 
		else if (tutorialPanel == 2) 
		{
			tutorial_Gui.buffsPanel.SetActive (true);
			tutorial_Gui.buffsToggleCanvasGroup.alpha = 1.0f;
		}
	}

	void ResetTogglesGOs()
	{
		tutorial_Gui.controlPanel.SetActive (false);
		tutorial_Gui.upgradesPanel.SetActive (false);
		tutorial_Gui.buffsPanel.SetActive (false);

		// 0.4 alpha marks an unselected tab; the chosen tab is raised to 1.
		float alphaDone = 0.4f;
		tutorial_Gui.controlToggleCanvasGroup.alpha = alphaDone;
		tutorial_Gui.upgradesToggleCanvasGroup.alpha = alphaDone;
		tutorial_Gui.buffsToggleCanvasGroup.alpha = alphaDone;
	}

	/// <summary>
	/// A false value is ignored, so only the toggle turning on changes panels and saves its index
	/// for the next launch. UpgradesPanel and BuffsPanel do the same with 1 and 2.
	/// </summary>
	void ControlPanel(bool status)
	{
		if (status) 
		{
			ResetTogglesGOs ();

			tutorial_Gui.controlPanel.SetActive (true);
			tutorial_Gui.controlToggleCanvasGroup.alpha = 1.0f;
			PlayerPrefs_Settings.SaveTutorialStartMenu (0);
		}
	}

	void UpgradesPanel(bool status)
	{
		if (status) 
		{
			ResetTogglesGOs ();
			
			tutorial_Gui.upgradesPanel.SetActive (true);
			tutorial_Gui.upgradesToggleCanvasGroup.alpha = 1.0f;
			PlayerPrefs_Settings.SaveTutorialStartMenu (1);
		}
	}

	void BuffsPanel(bool status)
	{
		if (status) 
		{
			ResetTogglesGOs ();

			tutorial_Gui.buffsPanel.SetActive (true);
			tutorial_Gui.buffsToggleCanvasGroup.alpha = 1.0f;
			PlayerPrefs_Settings.SaveTutorialStartMenu (2);
		}
	}

	//Upgrades
	public void UpgradeClicked(BaseUpgrade parent)
	{
		// Makes the clicked child the current node and redraws the tree one level down.
		gameController.tutorialUpgrade = parent;
		SetTutorialUpgradesUI (gameController.tutorialUpgrade);
	}

	public void PreviousUpgradeClicked()
	{
		// Moves to the parent node. When GetUpgradeParent returns null, the stored node becomes
		// null and the buttons on screen are left as they were.
		gameController.tutorialUpgrade = gameController.GetUpgradeParent (gameController.tutorialUpgrade);
		if (gameController.tutorialUpgrade != null) 
		{
			SetTutorialUpgradesUI (gameController.tutorialUpgrade);
		}
	}

	//Tutorial
	public void SetTutorialUpgradesUI(BaseUpgrade parent)
	{
		// The header shows parent, while the child buttons come from
		// gameController.tutorialUpgrade. Every caller in this class passes that same node.
		tutorial_Gui.UpgradeButtonParent.btnImg.sprite = parent.sprite;
		tutorial_Gui.UpgradeButtonParent.btnText.text = parent.title;
		
		//Get Children
		BaseUpgrade[] children = gameController.GetAvailableUpgrades (gameController.tutorialUpgrade);
		int numberOfUpgrades = children.Length;
		
		// All child buttons are hidden first and then only as many as there are children are
		// shown, so a node with fewer children leaves no leftover buttons.
		for (int i = 0; i < tutorial_Gui.UpgradeButtonsGOs.Length; i++) 
		{
			tutorial_Gui.UpgradeButtonsGOs[i].SetActive(false);
		}

		//Positions of Buttons
		Rect btnRect = tutorial_Gui.UpgradeButtons[0].btnRect.rect;
		Vector2 currentSize = btnRect.size;

		float btnWidth = currentSize.x;
		float btnDiff = 100.0f;
		// Buttons are centered on x = 0 with a 100 unit gap. totalWidth = (n - 1) * (width + 100),
		// and button i sits at -totalWidth / 2 + i * (width + 100). With 3 children 200 wide the
		// positions are -300, 0 and 300; a single child sits at 0. The width comes from the first
		// button's rect.
		float totalWidth = (btnWidth * ((float)numberOfUpgrades - 1.0f)) + btnDiff * ((float)numberOfUpgrades - 1.0f);

		for (int i = 0; i < numberOfUpgrades; i++) 
		{
			// index is a per-iteration copy, so each listener opens its own child. Listeners are
			// removed and added again on every redraw, so clicks do not stack up.
			int index = i;
			float btnAncoredPosX = -totalWidth / 2.0f + (float)i * (btnWidth + btnDiff);
			float btnAncoredPosY = tutorial_Gui.UpgradeButtonsGOs[i].GetComponent<RectTransform>().localPosition.y;
			float btnAncoredPosZ = 0.0f;

			tutorial_Gui.UpgradeButtons[i].btn.gameObject.SetActive(true);
			tutorial_Gui.UpgradeButtons[i].btnRect.localPosition = new Vector3(btnAncoredPosX, btnAncoredPosY, btnAncoredPosZ);
			tutorial_Gui.UpgradeButtons[i].btnImg.sprite = children[i].sprite;
			tutorial_Gui.UpgradeButtons[i].btnText.text = children[i].title;

			tutorial_Gui.UpgradeButtons[i].btn.onClick.RemoveAllListeners ();
			tutorial_Gui.UpgradeButtons[i].btn.onClick.AddListener(() => {

				UpgradeClicked (children [index]);

				//Audio
				audio_Manager.MenuClick();
			});
		}
	}

	void Loading()
	{
		StopCoroutine ("Loading_CR");
		StartCoroutine ("Loading_CR");
	}

	/// <summary>
	/// Every panel is switched on but kept at zero alpha for loading_Gui.Loading_Delay seconds, so
	/// the scripts on them get their activation callbacks before first use. Then alphas go back to
	/// 1 and every panel except main_Gui is switched off again.
	/// </summary>
	IEnumerator Loading_CR()
	{
		//Set GUIs Active
		main_Gui.thisPanel.SetActive (true);
		settings_Gui.thisPanel.SetActive (true);
		aiDifficulty_Gui.thisPanel.SetActive (true);
		inApp_Gui.thisPanel.SetActive (true);
		gameUi_Manager.game_Gui.thisPanel.SetActive (true);
		shopSelect_Gui.thisPanel.SetActive (true);
		shop_Gui.thisPanel.SetActive (true);
		shopUnlock_Gui.thisPanel.SetActive (true);
		upgradeStas_Gui.thisPanel.SetActive (true);
		gameOver_Gui.thisPanel.SetActive (true);
		tutorial_Gui.thisPanel.SetActive (true);
		animation_Gui.thisPanel.SetActive (true);
		loading_Gui.thisPanel.SetActive (true);
		
		//Set Guis inActive
		settings_Gui.thisCanvasGroup.alpha = 0.0f;
		aiDifficulty_Gui.thisCanvasGroup.alpha = 0.0f;
		inApp_Gui.thisCanvasGroup.alpha = 0.0f;
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;
		shopSelect_Gui.thisCanvasGroup.alpha = 0.0f;
		shop_Gui.thisCanvasGroup.alpha = 0.0f;
		shopUnlock_Gui.thisCanvasGroup.alpha = 0.0f;
		upgradeStas_Gui.thisCanvasGroup.alpha = 0.0f;
		gameOver_Gui.thisCanvasGroup.alpha = 0.0f;
		tutorial_Gui.thisCanvasGroup.alpha = 0.0f;
		animation_Gui.thisCanvasGroup.alpha = 0.0f;
		loading_Gui.thisCanvasGroup.alpha = 0.0f;
		
		yield return new WaitForSeconds (loading_Gui.Loading_Delay);
		
		//Set Guis Active
		settings_Gui.thisCanvasGroup.alpha = 1.0f;
		aiDifficulty_Gui.thisCanvasGroup.alpha = 1.0f;
		inApp_Gui.thisCanvasGroup.alpha = 1.0f;
		gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 1.0f;
		shopSelect_Gui.thisCanvasGroup.alpha = 1.0f;
		shop_Gui.thisCanvasGroup.alpha = 1.0f;
		shopUnlock_Gui.thisCanvasGroup.alpha = 1.0f;
		upgradeStas_Gui.thisCanvasGroup.alpha = 1.0f;
		gameOver_Gui.thisCanvasGroup.alpha = 1.0f;
		tutorial_Gui.thisCanvasGroup.alpha = 1.0f;
		animation_Gui.thisCanvasGroup.alpha = 1.0f;
		loading_Gui.thisCanvasGroup.alpha = 1.0f;
		
		//Set Guis inActive
		settings_Gui.thisPanel.SetActive (false);
		aiDifficulty_Gui.thisPanel.SetActive (false);
		inApp_Gui.thisPanel.SetActive (false);
		gameUi_Manager.game_Gui.thisPanel.SetActive (false);
		shopSelect_Gui.thisPanel.SetActive (false);
		shop_Gui.thisPanel.SetActive (false);
		shopUnlock_Gui.thisPanel.SetActive (false);
		upgradeStas_Gui.thisPanel.SetActive (false);
		gameOver_Gui.thisPanel.SetActive (false);
		tutorial_Gui.thisPanel.SetActive (false);
		animation_Gui.thisPanel.SetActive (false);
		loading_Gui.thisPanel.SetActive (false);
	}


	/// <summary>
	/// Tracks the open screen for Android_BackButton. Between marks a transition in progress,
	/// during which Escape does nothing. CanQuit is set when the main menu shows and after a
	/// restart or revive.
	/// </summary>
	public enum WhichGuiIsOpen
	{
		Between,//Start In Between Animation
		CanQuit,//Start
		Settings_Gui,
		AIDifficulty,
		InApp_Gui,
		Game_Gui,
		ShopSelect_Gui,
		Shop_Gui,
		ShopUnlock_Gui,
		UpgradeStats_Gui,
		Tutorial_Gui,
	}

	WhichGuiIsOpen whichGuiIsOpen { get; set;}

	void SetWhichGuiIsOpen(WhichGuiIsOpen guiIsOpen)
	{
		whichGuiIsOpen = guiIsOpen;
	}

	/// <summary>
	/// Each open screen maps to the same close call its own back button uses. Between and Game_Gui
	/// do nothing, and CanQuit quits the application. On the AI prompt this calls
	/// CloseAIDifficulty, which starts the run.
	/// </summary>
	void Android_BackButton()
	{
		switch (whichGuiIsOpen) 
		{
			case WhichGuiIsOpen.Between: 
			{
				
			}
			break;
			case WhichGuiIsOpen.CanQuit: 
			{
				Application.Quit ();
			}
			break;
			case WhichGuiIsOpen.Settings_Gui: 
			{
				CloseSettings();
			}
			break;
			case WhichGuiIsOpen.AIDifficulty: 
			{
				CloseAIDifficulty();
			}
			break;
			case WhichGuiIsOpen.InApp_Gui: 
			{
				CloseInAppGui();
			}
			break;
			case WhichGuiIsOpen.Game_Gui: 
			{

			}
			break;
			case WhichGuiIsOpen.ShopSelect_Gui: 
			{
				CloseShopSelect();
			}
			break;
			case WhichGuiIsOpen.Shop_Gui: 
			{
				CloseShop();
			}
			break;
			case WhichGuiIsOpen.ShopUnlock_Gui: 
			{
				CloseShopAfterUnlock();
			}
			break;
			case WhichGuiIsOpen.UpgradeStats_Gui: 
			{
				CloseUpgradeStats();
			}
			break;
			case WhichGuiIsOpen.Tutorial_Gui: 
			{
				CloseTutorial();
			}
			break;
		}
	}

	/// <summary>
	/// Set by the ad buttons and the popup before AdLogic; RewardedCompleted reads it to choose the
	/// reward.
	/// </summary>
	public LastPressed_AdButton Last_AdButton {set; get;}
	
	void SetState_RewardedButtons(bool state)
	{
		if (state) 
		{
			gameOver_Gui.revive_Btn.gameObject.SetActive (true);
			gameOver_Gui.consumables_Btn.gameObject.SetActive (true);
		} 
		else 
		{
			gameOver_Gui.revive_Btn.gameObject.SetActive (false);
			gameOver_Gui.consumables_Btn.gameObject.SetActive (false);
		}
	}
	
	//Reset Ad Buttons
	public void ResetAdButtons()
	{
		//Reset Consumables
		gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = true;
		// Undoes the dimming RewardedCompleted applies, restoring interactable and full alpha on
		// both buttons' canvas groups.
		gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = 1.0f;
		
		//Reset HP
		gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = true;
		gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = 1.0f;
	}
	
	
	/////////////////////// -Ad Logic- ///////////////////////
	void AdLogic()
	{	
		// With ads removed the reward is granted at once, without a video. Otherwise the first
		// manager with a rewarded video ready shows it, chartboost_Manager before
		// unityAds_Manager, and the reward arrives through the rewardedEvent subscribed in
		// OnEnable. If neither is ready, nothing happens.
		if (!PlayerPrefs_Saves.LoadCanShowAds ()) 
		{
			RewardedCompleted ();
			return;
		}
		
		if (chartboost_Manager != null && chartboost_Manager.HasRewardedVideo ()) 
		{
			chartboost_Manager.ShowRewardedVideo ();
		} 
		else if(unityAds_Manager != null && unityAds_Manager.HasRewardedVideo ())
		{
			unityAds_Manager.ShowRewardAds ();
		} 
	}

	public void IsRewardedVideo_Available ()
	{
		//NoAds Purchased
		if (!PlayerPrefs_Saves.LoadCanShowAds ()) 
		{
			SetState_RewardedButtons(true);
			return;
		}

		// The reward buttons show when either manager has a video ready and hide only when both
		// are missing or have none.
		bool chartBoostHasRV = chartboost_Manager != null && chartboost_Manager.HasRewardedVideo ();
		bool unityAdsHasRV = unityAds_Manager != null && unityAds_Manager.HasRewardedVideo ();

		if (!chartBoostHasRV && !unityAdsHasRV) 
		{
			SetState_RewardedButtons(false);
		} 
		else if(chartBoostHasRV || unityAdsHasRV)
		{
			SetState_RewardedButtons(true);
		}
	}

	public void RewardedCompleted()
	{
		// Pays out according to Last_AdButton: EarnConsumable saves gameOver_Gui.finalReward, and
		// Revive restarts the run in place. The used button is dimmed to alphaAdButtons and made
		// non-interactable until ResetAdButtons. Button visibility is then rechecked and the save
		// flushed.
		if (Last_AdButton == LastPressed_AdButton.EarnConsumable) 
		{
			CustomEventsManager.Send_VideoConsumables (gameOver_Gui.finalReward, false);
			
			//Disable Button
			gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = false;
			gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = gameOver_Gui.alphaAdButtons;
			
			//Save Score
			PlayerPrefs_Saves.SaveConsumables(gameOver_Gui.finalReward);
		}
		else if(Last_AdButton == LastPressed_AdButton.Revive)
		{
			CustomEventsManager.Send_VideoRevive(false);

			//Disable Button
			gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = false;
			gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = gameOver_Gui.alphaAdButtons;
			
			//Revive
			Revive();
		}
		IsRewardedVideo_Available ();

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Counts eligible game overs since the popup last showed. The popup appears when the count is
	/// 0, and the count wraps at 5. If the player keeps declining, it shows on the 1st, 6th and
	/// 11th eligible game over. Accepting resets the count, so the next eligible game over shows it
	/// again.
	/// </summary>
	int popUpVideoCnt = 0;
	public void PopUpVideo()
	{
		float delay = 1.0f;

		// A button qualifies only if it is both visible and still interactable, so a reward
		// already used this run is not offered again.
		bool hasRevive = gameOver_Gui.revive_Btn.gameObject.activeSelf && gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable;
		bool hasCons = gameOver_Gui.consumables_Btn.gameObject.activeSelf && gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable;

		if (hasRevive || hasCons) 
		{
			if(popUpVideoCnt == 0)
			{
				//Type of PopUp
				if(hasRevive)
				{
					// Revive is offered in preference to gems when both qualify.
					popUpVideo_Gui.title_Text.text = "Revive available!";
					popUpVideo_Gui.info_Text.text = "Watch a small video and keep on playing!";
					// Old listeners are removed first because the same popup buttons are wired
					// again on each showing.
					popUpVideo_Gui.no_Button.onClick.RemoveAllListeners();
					popUpVideo_Gui.no_Button.onClick.AddListener(() => {
						
						CustomEventsManager.Send_PopUpVideoRevive (false, false);

						popUpVideo_Gui.parent.gameObject.SetActive(false);
					});
					popUpVideo_Gui.yes_Button.onClick.RemoveAllListeners();
					popUpVideo_Gui.yes_Button.onClick.AddListener(() => {

						// Accepting resets the counter before the increment below, which still
						// runs afterwards at the end of PopUpVideo.
						popUpVideoCnt = 0;
						
						CustomEventsManager.Send_PopUpVideoRevive (true, false);
						
						popUpVideo_Gui.parent.gameObject.SetActive(false);
						Last_AdButton = LastPressed_AdButton.Revive;
						AdLogic();
						
						audio_Manager.MenuClick();
					});
				}
				else if(hasCons)
				{
					popUpVideo_Gui.title_Text.text = "Free gems!";
					popUpVideo_Gui.info_Text.text = "Watch a small video and get <color=orange>" + gameOver_Gui.finalReward + "</color> free gems!";
					popUpVideo_Gui.no_Button.onClick.RemoveAllListeners();
					popUpVideo_Gui.no_Button.onClick.AddListener(() => {

						CustomEventsManager.Send_PopUpVideoConsumables (false, false);

						popUpVideo_Gui.parent.gameObject.SetActive(false);
					});
					popUpVideo_Gui.yes_Button.onClick.RemoveAllListeners();
					popUpVideo_Gui.yes_Button.onClick.AddListener(() => {
						
						popUpVideoCnt = 0;

						CustomEventsManager.Send_PopUpVideoConsumables (true, false);

						popUpVideo_Gui.parent.gameObject.SetActive(false);
						Last_AdButton = LastPressed_AdButton.EarnConsumable;
						AdLogic();
						
						audio_Manager.MenuClick();
					});
				}

				//First Time
				popUpVideo_Gui.parent_Image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				// The popup starts transparent and scaled to zero. After the same 1 s delay as the
				// game-over panel, its backdrop fades to 0.3 alpha and the panel scales to full
				// size over 0.3 s.
				popUpVideo_Gui.panel.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

				popUpVideo_Gui.parent.SetActive(true);
				popUpVideo_Gui.parent_Image.DOFade (0.3f, 0.3f).SetDelay (delay);
				popUpVideo_Gui.panel.transform.DOScale (new Vector3(1.0f, 1.0f, 1.0f), 0.3f).SetEase (Ease.InOutQuad).SetDelay (delay);
			}
		
			popUpVideoCnt++;
			if(popUpVideoCnt == 5)
			{
				popUpVideoCnt = 0;
			}
		}
	}
	
	public void Interstitial_AdLogic()
	{
		if (!PlayerPrefs_Saves.LoadCanShowAds ()) {
			return;
		}
		
		// Each call stands for one game over, and any missing interstitial is requested on both
		// managers first. An ad is shown when at least roundsAds game overs have passed or 300 s
		// since the last one. With roundsAds at 2 and a reset to 0 after each show, that means
		// every second game over.
		roundsCounter++;
		if (chartboost_Manager != null && !chartboost_Manager.HasInterstitial ()) 
		{
			chartboost_Manager.CacheIntersitial ();
		}
		if (admob_Manager != null && !admob_Manager.HasInterstitial ()) 
		{
			admob_Manager.RequestInterstitial ();
		}
		if (roundsCounter >= roundsAds || (Time.time - lastTimeInterstitial) >= timeBetweenInterstitial) 
		{
			StopCoroutine("ShowInterstitial_CR");
			StartCoroutine("ShowInterstitial_CR");
			
			// Counter and timestamp reset when the show is scheduled, even if ShowInterstitial_CR
			// later finds no ad ready.
			roundsCounter = 0;
			lastTimeInterstitial = Time.time;
		}
		
	}
	
	IEnumerator ShowInterstitial_CR()
	{
		// After one second, readiness is checked again. chartboost_Manager is used only off the
		// Google store; otherwise admob_Manager is used when ready. If neither is ready, nothing
		// shows.
		yield return delay;
		
		bool chartboostHas = chartboost_Manager != null && chartboost_Manager.HasInterstitial ();
		bool admobHas = admob_Manager != null && admob_Manager.HasInterstitial ();

		if (chartboostHas && packagesManager.whichStore != App_Stores.Google) 
		{
			chartboost_Manager.ShowInterstitial();
		} 
		else if(admobHas) 
		{
			admob_Manager.ShowInterstitial();
		}
	}
	
	public void ShowBanner ()
	{
		// A banner is shown only while ads are allowed, but hiding is unconditional.
		if (PlayerPrefs_Saves.LoadCanShowAds ()) {
			admob_Manager.ShowBanner ();
		}
	}
	
	public void HideBanner ()
	{
		admob_Manager.HideBanner ();
	}
}
