/*
 * Drives the main scene's menus through Session command strings, then checks the UI and the saved
 * PlayerPrefs that result. Each test opens its own Session in a using block. Restart is used where
 * a value must be read back after a reload, and the static helpers reach scene objects through
 * Session.Find. Gems are added to the saves only through BankRoundGems, so every gem total the
 * shop and upgrade tests expect is the banked amount plus what was already saved, minus the prices
 * paid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1-6: the main scene's menus and saves, played from the start as typed commands.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Calls Session.Find on every read, with nothing cached, so after Restart it looks up the
	/// manager of the scene now loaded.
	/// </summary>
	static Ui_Manager Ui
	{
		get { return Session.Find<Ui_Manager>("Ui_Manager"); }
	}

	// Gems reach the saves as the game banks them: a round's gems at game over.
	static void BankRoundGems(int gems)
	{
		// Sets the round's gem count and lets SaveGameOver bank it. The totals asserted below show
		// that banking adds to the saved gems: 30 saved plus 1325 banked makes 1355, and four
		// health levels then bring it back down to 30.
		Session.Find<GameUi_Manager>("GameUi_Manager").Consumables = gems;
		Ui.SaveGameOver();
	}

	/// <summary>
	/// Finds the padlock child of a classic-shop button by the path "Button &lt;skin&gt;/Lock". Its
	/// active state tells whether that skin is still locked.
	/// </summary>
	static GameObject ClassicLock(string skin)
	{
		return Ui.shop_Gui.scrollViewClassic.Find("Button " + skin + "/Lock").gameObject;
	}

	/// <summary>
	/// Reports whether the body mesh named after the skin is switched on under the tank's
	/// Mesh/Bodies. Transform.Find returns null for an unknown name, so a wrong skin throws here
	/// instead of returning false.
	/// </summary>
	static bool BodyShown(Transform tank, string skin)
	{
		return tank.Find("Mesh/Bodies/" + skin).gameObject.activeSelf;
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndASavedNameComesBack()
	{
		using (Session s = new Session())
		{
			// The short wait lets the scene start up, which is when a first run writes the default
			// prefs checked next.
			s.Do("wait 0.2");
			Assert.True(Ui.main_Gui.thisPanel.activeSelf);
			Assert.False(Ui.settings_Gui.thisPanel.activeSelf);
			Assert.Equal("Tanks", Ui.main_Gui.titleText.text);
			Assert.Equal(1, PlayerPrefs.GetInt("CanShowAds"));
			Assert.Equal(1, PlayerPrefs.GetInt("LockedPlayers"));
			Assert.Equal(1, PlayerPrefs.GetInt("LockedHatsPlayers"));
			Assert.Equal("INTERMEDIATE", PlayerPrefs.GetString("Difficutly"));
			// The -1 fallback tells a stored 0 apart from a key that was never written.
			Assert.Equal(0, PlayerPrefs.GetInt("BulletPenetrationLvL", -1));
			Assert.Equal("EU", PlayerPrefs.GetString("ServerRegion"));
			Assert.Equal("Blue", PlayerPrefs.GetString("SelectedPlayer"));

			// The name is saved when a round starts (the AI pop-up's OK starts it on a first run).
			s.Do("type main_Gui/playerNameInput Ann", "click main_Gui/play_Btn", "wait 0.5", "click aiDifficulty_Gui/ok_Btn", "wait 0.5");
			// After Restart the name field is filled from the prefs, RunOnlyOnce reads 0, and the
			// defaults written on the first run are still there.
			s.Restart();
			Assert.Equal("Ann", Ui.main_Gui.playerNameInput.text);
			Assert.Equal(0, PlayerPrefs.GetInt("RunOnlyOnce"));
			Assert.Equal(1, PlayerPrefs.GetInt("LockedPlayers"));
			Assert.Equal("EU", PlayerPrefs.GetString("ServerRegion"));

			// A new install of an iOS or an Amazon build starts in the USA region.
			foreach (App_Stores store in new[] { App_Stores.IOS, App_Stores.Amazon })
			{
				// Deleting every key held by EngineHost.Prefs makes the next load look like a new
				// install.
				foreach (string key in EngineHost.Prefs.Keys)
				{
					PlayerPrefs.DeleteKey(key);
				}
				// The store is set inside the scene's build callback, right after MainScene.Build,
				// so it is in place before the frames of the following wait run.
				EngineHost.RegisterScene("MainScene", () =>
				{
					MainScene.Build();
					Object.FindObjectOfType<PackagesManager>().whichStore = store;
				});
				SceneManager.LoadScene("MainScene");
				s.Do("wait 0.2");
				Assert.Equal("USA", PlayerPrefs.GetString("ServerRegion"));
				// The region sprite on the settings panel must agree with the saved region.
				Assert.Same(Ui.settings_Gui.usa, Ui.settings_Gui.regionImage.sprite);
			}
		}
	}

	[Fact]
	public void SettingsSaveMusicSoundAndRegionAndARestartKeepsThem()
	{
		using (Session s = new Session())
		{
			// The 0.65-second waits after each panel change come before that panel's state is
			// read.
			s.Do("wait 0.2", "click main_Gui/settings_Btn", "wait 0.65");
			Settings_Gui settings = Ui.settings_Gui;
			Assert.True(settings.thisPanel.activeSelf);
			Assert.False(Ui.main_Gui.thisPanel.activeSelf);

			// One click of nextRegion_Btn moves EU to USA. One click of nextDifficulty_Btn moves
			// the default INTERMEDIATE to RANKED, and both difficulty images must show it.
			s.Do("toggle settings_Gui/music_Toggle off", "toggle settings_Gui/sound_Toggle off", "click settings_Gui/nextRegion_Btn", "click settings_Gui/nextDifficulty_Btn");
			Assert.Same(settings.musicIsOff, settings.music_Toggle.GetComponent<Image>().sprite);
			Assert.Same(settings.soundIsOff, settings.sound_Toggle.GetComponent<Image>().sprite);
			Assert.Same(settings.usa, settings.regionImage.sprite);
			Assert.Same(settings.ranked, settings.difficultyImage.sprite);
			Assert.Same(settings.ranked, Ui.aiDifficulty_Gui.difficultyImage.sprite);
			// Turning music and sound off mutes the listener and the background music source while
			// the panel is still open.
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal(0f, Session.Find<Audio_Manager>("Audio_Manager").BackGroundMusic_Audio.volume);

			s.Do("click settings_Gui/back_Btn", "wait 0.65");
			Assert.False(settings.thisPanel.activeSelf);
			Assert.True(Ui.main_Gui.thisPanel.activeSelf);
			// The saved values are checked after back_Btn has closed the panel.
			Assert.Equal(0, PlayerPrefs.GetInt("MusicSetUp"));
			Assert.Equal(0, PlayerPrefs.GetInt("SoundSetUp"));
			Assert.Equal("USA", PlayerPrefs.GetString("ServerRegion"));

			// Restart loads the saved values back into the toggles, the region sprite and both
			// audio volumes.
			s.Restart();
			settings = Ui.settings_Gui;
			Assert.False(settings.music_Toggle.isOn);
			Assert.False(settings.sound_Toggle.isOn);
			Assert.Same(settings.usa, settings.regionImage.sprite);
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal(0f, Session.Find<Audio_Manager>("Audio_Manager").BackGroundMusic_Audio.volume);
		}
	}

	[Fact]
	public void ShopCountsUnlockedSkinsBuysOneWithBankedGemsAndSelectsAnOwnedOne()
	{
		using (Session s = new Session())
		{
			// These skins are unlocked directly in the prefs before Restart, so the shop counts
			// them as owned when it opens.
			foreach (string skin in new[] { "Gold", "Crown", "Cowboy" })
			{
				PlayerPrefs_Players.UnLockPlayer(skin);
			}
			s.Restart();
			s.Do("wait 0.2", "click main_Gui/shop_Btn", "wait 0.65");
			// Buying one more classic skin further down takes this share from 25% to 50%, so each
			// classic skin is a quarter of that list.
			Assert.Equal("25%", Ui.shopSelect_Gui.classicPercent_Txt.text);
			Assert.Equal("33%", Ui.shopSelect_Gui.legendaryPercent_Txt.text);
			Assert.Equal("67%", Ui.shopSelect_Gui.hatsPercent_Txt.text);
			s.Do("click shopSelect_Gui/shopClassic_Btn", "wait 0.65");
			Assert.True(Ui.shop_Gui.thisPanel.activeSelf);
			Assert.Equal("Classic", Ui.shop_Gui.title_Txt.text);
			Assert.Equal("0", Ui.shop_Gui.consumables_Txt.text);
			// The show listing carries the button's price text, so Red costs 100 gems.
			Assert.Contains("Button Red/Lock/Price \"100\"", s.Do("show"));

			// Too few gems: the lock flashes and nothing is bought.
			s.Do("click \"Button Red\"");
			// Besides the colour check, the lock stays active and the saved gems stay at 0, so
			// nothing was spent.
			Assert.NotEqual(Ui.shop_Gui.failBuyStart, ClassicLock("Red").GetComponent<Image>().color);
			Assert.True(ClassicLock("Red").activeSelf);
			Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());

			BankRoundGems(150);
			// 150 banked minus the price of 100 leaves 50. The unlock screen then shows the new
			// body on its own camera.
			s.Do("click \"Button Red\"", "wait 0.65");
			Assert.Equal(50, PlayerPrefs_Saves.LoadConsumables());
			Assert.False(ClassicLock("Red").activeSelf);
			Assert.Equal("unlocked", PlayerPrefs.GetString("Red"));
			Assert.True(Ui.shopUnlock_Gui.thisPanel.activeSelf);
			Assert.True(Ui.shopUnlock_Gui.unlockCamera.activeSelf);
			Assert.True(BodyShown(Ui.shopUnlock_Gui.shopPlayer.transform, "Red"));

			// OK goes back to the main menu and switches the unlock camera off.
			s.Do("click shopUnlock_Gui/ok_Btn", "wait 0.65");
			Assert.True(Ui.main_Gui.thisPanel.activeSelf);
			Assert.False(Ui.shopUnlock_Gui.unlockCamera.activeSelf);

			s.Do("click main_Gui/shop_Btn", "wait 0.65");
			Assert.Equal("50%", Ui.shopSelect_Gui.classicPercent_Txt.text);
			// Clicking an owned skin selects it at no cost. The gems stay at 50, and both the game
			// tank and the shop preview switch to that body.
			s.Do("click shopSelect_Gui/shopClassic_Btn", "wait 0.65", "click \"Button Blue\"", "wait 0.65");
			Assert.True(Ui.main_Gui.thisPanel.activeSelf);
			Assert.Equal("Blue", PlayerPrefs.GetString("SelectedPlayer"));
			Assert.Equal(50, PlayerPrefs_Saves.LoadConsumables());
			Transform player = Session.Find<GameController>("GameController").player;
			Assert.True(BodyShown(player, "Blue"));
			Assert.False(BodyShown(player, "Red"));
			Assert.True(BodyShown(Ui.shopUnlock_Gui.shopPlayer.transform, "Blue"));
		}
	}

	[Fact]
	public void PermanentUpgradeSpendsGemsOnlyWhenThereAreEnoughUpToMaxed()
	{
		using (Session s = new Session())
		{
			// At level 0, speed shows 25.0 with +0.3 for the next level at a price of 100. A star
			// at alpha 0.4 is one not yet earned.
			s.Do("wait 0.2", "click main_Gui/upgradeStats_Btn", "wait 0.65");
			UpgradeStats_Gui stats = Ui.upgradeStas_Gui;
			Assert.True(stats.thisPanel.activeSelf);
			Assert.Equal("Speed : 25.0  <color=red>+0.3</color>", stats.SpeedValues.info_Txt.text);
			Assert.Equal("100", stats.SpeedValues.price_Txt.text);
			Assert.Equal(0.4f, stats.StarsCanvasGroup[0].alpha);

			s.Do("click SpeedValues/upgrade_Btn");
			// With no gems the click is refused and the speed level stays 0.
			Assert.NotEqual(Ui.shop_Gui.failBuyStart, stats.SpeedValues.upgrade_Btn.GetComponent<Image>().color);
			Assert.Equal(0, PlayerPrefs_Saves.LoadSpeedLvL());

			// 130 banked minus 100 leaves 30. Speed moves to 25.3, the next step becomes +0.4 for
			// 225, and the first star turns fully opaque.
			BankRoundGems(130);
			s.Do("click SpeedValues/upgrade_Btn");
			Assert.Equal(1, PlayerPrefs_Saves.LoadSpeedLvL());
			Assert.Equal(30, PlayerPrefs_Saves.LoadConsumables());
			Assert.Equal("30", stats.consumables_Txt.text);
			Assert.Equal("Speed : 25.3  <color=red>+0.4</color>", stats.SpeedValues.info_Txt.text);
			Assert.Equal("225", stats.SpeedValues.price_Txt.text);
			Assert.Equal(1f, stats.StarsCanvasGroup[0].alpha);
			Assert.Equal(0.4f, stats.StarsCanvasGroup[1].alpha);

			// Exactly the four health prices 100, 225, 400 and 600 are banked, so four buys bring
			// the total back to 30. At level 4 health shows Maxed and its upgrade button is
			// hidden.
			BankRoundGems(100 + 225 + 400 + 600);
			string buy = "click HealthValues/upgrade_Btn";
			s.Do(buy, buy, buy, buy);
			Assert.Equal(4, PlayerPrefs_Saves.LoadHealthLvL());
			Assert.Equal(30, PlayerPrefs_Saves.LoadConsumables());
			Assert.Equal("Health : 120.0  <color=red>Maxed</color>", stats.HealthValues.info_Txt.text);
			Assert.False(stats.HealthValues.upgrade_Btn.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TutorialTabsAreSavedAndTheClassTreeIsWalkedDownAndUp()
	{
		using (Session s = new Session())
		{
			// No wait follows the tutorial button, so the panel is checked at once.
			s.Do("wait 0.2", "click main_Gui/tutorial_Btn");
			Tutorial_Gui tutorial = Ui.tutorial_Gui;
			Assert.True(tutorial.thisPanel.activeSelf);
			// The tabs act as a group: turning buffs on turns upgrades off and shows only the
			// buffs panel, and the reverse also holds.
			s.Do("toggle tutorial_Gui/upgrades_Toggle on", "toggle tutorial_Gui/buffs_Toggle on");
			Assert.True(tutorial.buffsPanel.activeSelf);
			Assert.False(tutorial.upgrades_Toggle.isOn);
			s.Do("toggle tutorial_Gui/upgrades_Toggle on");
			Assert.True(tutorial.upgradesPanel.activeSelf);
			Assert.False(tutorial.buffsPanel.activeSelf);
			Assert.Equal("Simple Cannon", tutorial.UpgradeButtonParent.btnText.text);
			Assert.Equal("Sniper", tutorial.UpgradeButtons[1].btnText.text);

			// Clicking a child button moves it into the parent slot: Sniper, then its first child
			// Assassin, then that one's first child Ranger, after which the first child slot is
			// hidden.
			s.Do("click tutorialUpgrade_1", "click tutorialUpgrade_0");
			Assert.Equal("Assassin", tutorial.UpgradeButtonParent.btnText.text);
			s.Do("click tutorialUpgrade_0");
			Assert.Equal("Ranger", tutorial.UpgradeButtonParent.btnText.text);
			Assert.False(tutorial.UpgradeButtonsGOs[0].activeSelf);
			// previousUpgrade_Btn and clicks on the parent slot walk back up, from Ranger to
			// Sniper and then to Simple Cannon, where the fourth child slot shows again.
			s.Do("click tutorial_Gui/previousUpgrade_Btn", "click UpgradeButtonParentGO");
			Assert.Equal("Sniper", tutorial.UpgradeButtonParent.btnText.text);
			s.Do("click UpgradeButtonParentGO");
			Assert.Equal("Simple Cannon", tutorial.UpgradeButtonParent.btnText.text);
			Assert.True(tutorial.UpgradeButtonsGOs[3].activeSelf);

			s.Do("click tutorial_Gui/skip_Btn");
			Assert.False(tutorial.thisPanel.activeSelf);
			// After skip and Restart the saved tutorial tab is 1. The tutorial reopens on the
			// upgrades panel rather than the controls one.
			s.Restart();
			Assert.Equal(1, PlayerPrefs_Settings.LoadTutorialStartMenu());
			Assert.True(Ui.tutorial_Gui.upgradesPanel.activeSelf);
			Assert.False(Ui.tutorial_Gui.controlPanel.activeSelf);
		}
	}

	[Fact]
	public void BackKeyClosesEachScreenAndQuitsFromTheMenu()
	{
		using (Session s = new Session())
		{
			// Escape works like each screen's back button, one level at a time. From the hats shop
			// one press returns to the shop selection, and a second press returns to the main
			// menu.
			s.Do("wait 0.2", "click main_Gui/settings_Btn", "wait 0.65", "key Escape", "wait 0.65");
			Assert.False(Ui.settings_Gui.thisPanel.activeSelf);
			s.Do("click main_Gui/shop_Btn", "wait 0.65", "click shopSelect_Gui/shopHats_Btn", "wait 0.65", "key Escape", "wait 0.65");
			Assert.False(Ui.shop_Gui.thisPanel.activeSelf);
			Assert.True(Ui.shopSelect_Gui.thisPanel.activeSelf);
			s.Do("key Escape", "wait 0.65");
			Assert.False(Ui.shopSelect_Gui.thisPanel.activeSelf);
			s.Do("click main_Gui/upgradeStats_Btn", "wait 0.65", "key Escape", "wait 0.65");
			Assert.False(Ui.upgradeStas_Gui.thisPanel.activeSelf);
			// 300 banked gems pay for the Pirate hat, so Escape can be checked on the unlock
			// screen as well.
			BankRoundGems(300);
			s.Do("click main_Gui/shop_Btn", "wait 0.65", "click shopSelect_Gui/shopHats_Btn", "wait 0.65", "click \"Button Pirate\"", "wait 0.65", "key Escape", "wait 0.65");
			Assert.False(Ui.shopUnlock_Gui.thisPanel.activeSelf);
			s.Do("click main_Gui/tutorial_Btn", "key Escape");
			Assert.False(Ui.tutorial_Gui.thisPanel.activeSelf);
			Assert.True(Ui.main_Gui.thisPanel.activeSelf);
			Assert.False(s.Host.QuitRequested);

			// Escape on the main menu, with every other screen closed, asks the host to quit.
			s.Do("key Escape");
			Assert.True(s.Host.QuitRequested);
		}
	}

	[Fact]
	public void PurchasesAndSelectionSurviveARestart()
	{
		using (Session s = new Session())
		{
			s.Do("wait 0.2");
			// The 250 banked gems pay for both the Green skin and the first damage level, leaving
			// 0.
			BankRoundGems(250);
			s.Do("click main_Gui/shop_Btn", "wait 0.65", "click shopSelect_Gui/shopClassic_Btn", "wait 0.65", "click \"Button Green\"", "wait 0.65",
				"click shopUnlock_Gui/ok_Btn", "wait 0.65", "click main_Gui/upgradeStats_Btn", "wait 0.65", "click DamageValues/upgrade_Btn");
			// After Restart, the gem total, the damage level, the unlocked skin and the selected
			// body all come from the saves.
			s.Restart();
			s.Do("wait 0.2");
			Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());
			Assert.Equal(1, PlayerPrefs_Saves.LoadDamageLvL());
			Assert.False(ClassicLock("Green").activeSelf);
			Assert.True(BodyShown(Session.Find<GameController>("GameController").player, "Green"));
			s.Do("click main_Gui/upgradeStats_Btn", "wait 0.65");
			// At damage level 1 the panel shows 8.0, with +1.5 for the next step.
			Assert.Equal("Damage : 8.0  <color=red>+1.5</color>", Ui.upgradeStas_Gui.DamageValues.info_Txt.text);
		}
	}
}
