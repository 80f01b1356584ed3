/*
 * Drives the in-game HUD: it wires the upgrade, buff, level-up and connect buttons once in Awake,
 * lays out and fades the upgrade panel, slides the level-up panel, and shows native rate and
 * message dialogs. Button clicks flow back into the player's upgradeManager through
 * gameController, and rate results are sent to CustomEventsManager and saved in
 * PlayerPrefs_Settings. stateClose tracks whether the level-up panel is off screen, and the
 * upgrade panel's visibility lives in its CanvasGroup alpha and interactable flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GameUi_Manager : MonoBehaviour {

	public int Consumables { get; set; }

	public int Score { get; set; }

	[Header ("References")]
	public GameController gameController;
	public PackagesManager packagesManager;
	public Audio_Manager audio_Manager;
	public ConnectionScreen connectionScreen;

	[Header ("Main Guis")]
	public Game_Gui game_Gui;

	void Awake ()
	{
		Consumables = 0;
		Score = 0;

		CanvasInitialize ();
	}

	private void CanvasInitialize ()
	{
		// The game_Gui button arrays are set up before listeners are attached to them below.
		game_Gui.InitializeValues ();
		game_Gui.InitializeUpgradeButtons ();
		game_Gui.InitializeBuffsButtons ();

		for (int i = 0; i < game_Gui.UpgradeButtons.Length; i++) {

			// The loop variable is copied so each listener keeps its own button index; capturing i
			// directly would leave every listener reading the final value.
			int index = i;

			game_Gui.UpgradeButtons [i].btn.onClick.AddListener (() => {
				CloseUpgradePanel ();
				audio_Manager.Upgrade ();
				gameController.playerReferencesManager.upgradeManager.SetBaseUpgrade (game_Gui.UpgradeButtons [index].baseUpgrade);
			});

		}

		for (int i = 0; i < game_Gui.BuffsButtons.Length; i++) {

			int index = i;

			game_Gui.BuffsButtons [i].btn.onClick.AddListener (() => {
				CloseUpgradePanel ();
				audio_Manager.Upgrade ();
				gameController.playerReferencesManager.upgradeManager.SetBuff (game_Gui.BuffsButtons [index].baseBuff);
			});

		}

		game_Gui.levelUpPanel_Btn.onClick.AddListener (() => {
			LevelUpPanelAnimation ();
		});

		// The close-connect button is optional, so its listener is attached only when one is
		// assigned.
		if (game_Gui.closeConnect_Btn != null) {
			game_Gui.closeConnect_Btn.onClick.AddListener (() => {
				connectionScreen.Abort ();

				CloseConnectScreen ();
			});
		}

	}

	public void ResetEnergyBars ()
	{
		game_Gui.maxHealthBar.value = 0;
		game_Gui.healthRegenBar.value = 0;
		game_Gui.bodyDamageBar.value = 0;
		game_Gui.bulletSpeedBar.value = 0;
		game_Gui.bulletDamageBar.value = 0;
		game_Gui.reloadBar.value = 0;
		game_Gui.movementSpeedBar.value = 0;
		game_Gui.penetrationBar.value = 0;

		game_Gui.maxHealthButton.interactable = true;
		game_Gui.healthRegenButton.interactable = true;
		game_Gui.bodyDamageButton.interactable = true;
		game_Gui.bulletSpeedButton.interactable = true;
		game_Gui.bulletDamageButton.interactable = true;
		game_Gui.reloadButton.interactable = true;
		game_Gui.movementSpeedButton.interactable = true;
		game_Gui.penetrationButton.interactable = true;
	}

	public bool stateClose { get; set; }

	public void ResetLevelUpPanel ()
	{
		// Puts the panel off screen at once, with no tween, and marks it closed so the next toggle
		// slides it in.
		stateClose = true;

		game_Gui.levelUpPanelRect.localPosition = game_Gui.TopOutPosition;
	}

	public void LevelUpPanelAnimation ()
	{
		float animationTime = 0.5f;

		// Acts as a toggle between StartPosition and TopOutPosition; DOKill stops any running
		// slide, so a quick second tap reverses from wherever the panel is.
		if (stateClose) {

			game_Gui.levelUpPanelRect.DOKill ();
			game_Gui.levelUpPanelRect.DOLocalMove (game_Gui.StartPosition, animationTime).SetEase (Ease.OutCirc);

			stateClose = false;

		} else {

			game_Gui.levelUpPanelRect.DOKill ();
			game_Gui.levelUpPanelRect.DOLocalMove (game_Gui.TopOutPosition, animationTime).SetEase (Ease.OutCirc);

			stateClose = true;

		}

	}

	public void OpenBuffsButtons (BuffInfo[] buffs)
	{
		int size = buffs.Length;

		// This call hides every button first; the loop below then reactivates only the first size
		// buttons.
		OpenUpgradePanelAnimation ();

		// Every button is taken to be as wide as the first, and buffs must not outnumber
		// BuffsButtons.
		float buttonSize = game_Gui.BuffsButtons [0].btnRect.rect.size.x;
		float spacing = 10;

		// Buttons are centred on x = 0, e.g. width 100, spacing 10 and three buffs give span 220
		// and positions -110, 0 and 110; one buff gives span 0 and sits at 0.
		float span = (buttonSize * (size - 1)) + (spacing * (size - 1));

		for (int i = 0; i < size; i++) {
			float positionX = (-span / 2) + (i * (buttonSize + spacing));

			game_Gui.BuffsButtons [i].btn.gameObject.SetActive (true);
			game_Gui.BuffsButtons [i].btnRect.localPosition = new Vector3 (positionX, 0, 0);
			game_Gui.BuffsButtons [i].btnImg.sprite = buffs [i].sprite;
			game_Gui.BuffsButtons [i].btnText.text = buffs [i].title;

			game_Gui.BuffsButtons [i].baseBuff = buffs [i];
		}
	}

	public void OpenUpgradesButtons (BaseUpgrade[] upgradesList)
	{
		int size = upgradesList.Length;

		OpenUpgradePanelAnimation ();

		float buttonSize = game_Gui.UpgradeButtons [0].btnRect.rect.size.x;
		float spacing = 10;

		// Same centring as OpenBuffsButtons: with width 100, spacing 10 and two upgrades, span is
		// 110 and the buttons sit at -55 and 55.
		float span = (buttonSize * (size - 1)) + (spacing * (size - 1));

		for (int i = 0; i < size; i++) {
			float positionX = (-span / 2) + (i * (buttonSize + spacing));

			game_Gui.UpgradeButtons [i].btn.gameObject.SetActive (true);
			game_Gui.UpgradeButtons [i].btnRect.localPosition = new Vector3 (positionX, 0, 0);
			game_Gui.UpgradeButtons [i].btnImg.sprite = upgradesList [i].sprite;
			game_Gui.UpgradeButtons [i].btnText.text = upgradesList [i].title;

			game_Gui.UpgradeButtons [i].baseUpgrade = upgradesList [i];
		}
	}

	public void OpenUpgradePanelAnimation ()
	{
		float animationTime = 0.5f;

		game_Gui.upgradeCanvasGroup.DOKill ();
		game_Gui.upgradeCanvasGroup.interactable = true;
		// interactable is set before the fade, so the buttons take clicks while the panel is still
		// fading in.
		game_Gui.upgradeCanvasGroup.DOFade (1.0f, animationTime).SetEase (Ease.OutCirc);

		for (int i = 0; i < game_Gui.UpgradeButtons.Length; i++) {
			game_Gui.UpgradeButtons [i].btn.gameObject.SetActive (false);
		}

		for (int i = 0; i < game_Gui.BuffsButtons.Length; i++) {
			game_Gui.BuffsButtons [i].btn.gameObject.SetActive (false);
		}

	}

	public void CloseUpgradePanel ()
	{
		float animationTime = 0.5f;

		game_Gui.upgradeCanvasGroup.DOKill ();
		game_Gui.upgradeCanvasGroup.interactable = false;
		game_Gui.upgradeCanvasGroup.DOFade (0f, animationTime).SetEase (Ease.OutCirc);
	}

	public void ResetUpgradePanel ()
	{
		game_Gui.upgradeCanvasGroup.DOKill ();
		game_Gui.upgradeCanvasGroup.interactable = false;
		// Unlike CloseUpgradePanel, this hides the panel at once with no fade.
		game_Gui.upgradeCanvasGroup.alpha = 0f;
	}

	#region Canvas

	public void Rate ()
	{
		// Opens the store page that matches whichStore; any other store value opens nothing.
		if (packagesManager.whichStore == App_Stores.Amazon) {
			Application.OpenURL (packagesManager.AmazonUrlRate);
		} else if (packagesManager.whichStore == App_Stores.Google) {
			Application.OpenURL (packagesManager.GoogleUrlRate);
		} else if (packagesManager.whichStore == App_Stores.IOS) {
			Application.OpenURL (packagesManager.IOSUrlRate);
		}
	}

	public void OpenRatePopUp (int Level)
	{
		// The pop-up shows only from rateLevel onward and only while the saved flag still allows
		// it; OnRatePopUpClose clears that flag.
		if (Level >= game_Gui.rateLevel && PlayerPrefs_Settings.LoadShowRatePopUp ()) {
			NativeRatePopUp ();
		}
	}

	public void NativeRatePopUp ()
	{
		string link = string.Empty;

		// For IOS the Android link stays empty; the Apple ID is set from IOSUrlRate just below.
		if (packagesManager.whichStore == App_Stores.Amazon) {
			link = packagesManager.AmazonUrlRate;
		} else if (packagesManager.whichStore == App_Stores.Google) {
			link = packagesManager.GoogleUrlRate;
		}

		MobileNativeRateUs rateUs = new MobileNativeRateUs ("Do you Like this Game?", "Please take a moment to rate it.\nThank you!", "Rate App", "Later", "No,Thanks");

		//Setting App url
		rateUs.SetAndroidAppUrl (link);
		rateUs.SetAppleId (packagesManager.IOSUrlRate);

		//Subscribe for action event
		rateUs.OnComplete += OnRatePopUpClose;

		//Showing Pop-Up
		rateUs.Start ();
	}

	public void MessagePopUp ()
	{
		MobileNativeMessage message = new MobileNativeMessage (" Not Available !",
			                              "Coming Soon !"
		);

		message.OnComplete += OnMessageClose;
	}

	public void OpenConnectScreen ()
	{
		game_Gui.connectScreen.SetActive (true);
	}

	public void CloseConnectScreen ()
	{
		game_Gui.connectScreen.SetActive (false);
	}

	public void UpdateRequiredPopUp ()
	{
		MobileNativeDialog dialog = new MobileNativeDialog ("Update found!", "You need to update the app first!");

		//event will be fired when user closes dialog
		dialog.OnComplete += OnDialogClose;
	}

	public void ServerDownPopUp ()
	{
		string store = string.Empty;

		if (packagesManager.whichStore == App_Stores.Amazon) {
			store = "Amazon";
		} else if (packagesManager.whichStore == App_Stores.Google) {
			store = "Google";
		} else if (packagesManager.whichStore == App_Stores.IOS) {
			store = "Apple";
		}

		MobileNativeMessage message = new MobileNativeMessage ("Server is down", "Server for " + store + " is down.\nTry again later.", "OK");

		message.OnComplete += OnMessageClose;
	}

	public void UnknownErrorPopUp ()
	{
		MobileNativeMessage message = new MobileNativeMessage ("Unknown error", "Please check you internet connection.", "OK");

		message.OnComplete += OnMessageClose;
	}

	void OnRatePopUpClose (MNDialogResult result)
	{
		switch (result) {
		//RATE BUTTON
		case MNDialogResult.RATED:
			// Rating and declining both save the flag as false, so OpenRatePopUp stops showing the
			// pop-up; REMIND leaves it set, so it can come back.
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.YES, AllReferencesManager.isMulti);
			PlayerPrefs_Settings.SaveCanShowRatePopUp (false);
			break;
		//LATER BUTTON
		case MNDialogResult.REMIND:
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.LATER, AllReferencesManager.isMulti);
			break;
		//DECLINE BUTTON
		case MNDialogResult.DECLINED:
			CustomEventsManager.Send_RatePopUpPanel (PopUpRatePanelState.NO, AllReferencesManager.isMulti);
			PlayerPrefs_Settings.SaveCanShowRatePopUp (false);
			break;
		}
	}

	void OnDialogClose (MNDialogResult result)
	{
		switch (result) {
		// YES on the update dialog opens the store page through Rate.
		case MNDialogResult.YES:
			Rate ();
			break;
		case MNDialogResult.NO:
			break;
		}
	}

	private void OnMessageClose ()
	{
	}


	#endregion
}
