/*
 * Exercises the rate pop-up, sharing, leaderboard and achievements, and in-app purchases. It
 * drives a Session with clicks, calls and pop-up answers, then reads the log text returned, the
 * saved preferences and EngineHost's recorded state. DieAt earns levels through debug calls and
 * kills the player so the game-over path runs, and Count tallies matching log lines. The store
 * test that switches EngineHost.Platform puts it back in finally.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Jobs 17-20: the rate-us pop-up, sharing, leaderboards and achievements, in-app purchases.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// Starts a round without typing a name. The half-second wait lets the round begin before the
	/// next command.
	/// </summary>
	static readonly string[] Play = { "click main_Gui/play_Btn", "click aiDifficulty_Gui/ok_Btn", "wait 0.5" };

	// Earns the levels from level 1 and dies; the game-over panels then show.
	static string DieAt(Session session, int level)
	{
		// Play starts at level 1, so only level - 1 levels are earned: DieAt(session, 10) ends at
		// level 10. The one-second wait gives the game-over panels time to show, and their log
		// text is returned.
		return session.Do("call Player UpgradeManager Debug_EarnLevel " + (level - 1), "call Player UpgradeManager Debug_Die", "wait 1");
	}

	static int Count(string text, string part)
	{
		// Counts lines that contain part, not occurrences, so two hits on one line count once.
		return text.Split('\n').Count(line => line.Contains(part));
	}

	[Fact]
	public void RatePopUpAtTheRateLevelAndTheGameOverRateButton()
	{
		using (Session session = new Session())
		{
			session.Do(Play);
			string died = DieAt(session, 10);
			Assert.Contains("[pop-up] rate us:", died);

			// RATED is logged as YES and clears the saved show-rate flag.
			Assert.Contains("[analytics] Rate_PopUpPanel state=YES", session.Do("answer RATED"));
			Assert.False(PlayerPrefs_Settings.LoadShowRatePopUp());
			// The video pop-up on the game-over screen is dismissed first. The rate button then
			// opens the store page for this app's own identifier.
			string rate = session.Do("click popUpVideo_Gui/panel/no_Button", "click gameOver_Gui/rate_Btn");
			Assert.Contains("OpenURL: market://details?id=" + Application.identifier, rate);
		}
	}

	[Fact]
	public void RatePopUpComesBackAfterLaterOnlyAndNeverBelowTheRateLevel()
	{
		using (Session session = new Session())
		{
			session.Do(Play);
			// Level 9 is below the rate level, so no pop-up of any kind appears.
			Assert.DoesNotContain("[pop-up]", DieAt(session, 9));

			session.Do("click popUpVideo_Gui/panel/no_Button", "click gameOver_Gui/restart_Btn", "wait 0.5");
			Assert.Contains("[pop-up] rate us:", DieAt(session, 10));
			// REMIND is logged as LATER and keeps the flag set, so the pop-up returns at the next
			// death at level 10. DECLINED clears it, and then no pop-up appears.
			Assert.Contains("state=LATER", session.Do("answer REMIND"));
			Assert.True(PlayerPrefs_Settings.LoadShowRatePopUp());

			session.Do("click gameOver_Gui/restart_Btn", "wait 0.5");
			Assert.Contains("[pop-up] rate us:", DieAt(session, 10));
			Assert.Contains("state=NO", session.Do("answer DECLINED"));
			Assert.False(PlayerPrefs_Settings.LoadShowRatePopUp());

			session.Do("click gameOver_Gui/restart_Btn", "wait 0.5");
			Assert.DoesNotContain("[pop-up]", DieAt(session, 10));
		}
	}

	[Fact]
	public void ShareWritesTheScreenAsPngAndHandsTheScoreToTheShareIntent()
	{
		using (Session session = new Session())
		{
			session.Do(Play);
			DieAt(session, 3);
			int score = Object.FindObjectOfType<GameUi_Manager>().Score;
			Assert.True(score > 0);

			string shared = session.Do("click popUpVideo_Gui/panel/no_Button", "click gameOver_Gui/share_Btn", "wait 1");
			byte[] png = File.ReadAllBytes(Path.Combine(session.DataPath, "cannons.png"));
			// The first eight bytes must be the PNG file signature.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, png.Take(8).ToArray());
			Assert.Contains("[android] startActivity: action=android.intent.action.SEND type=image/png", shared);
			// The share intent carries the saved file's path under the session's data folder and a
			// text with the score read at game over.
			Assert.Contains("android.intent.extra.STREAM=file://" + Path.Combine(session.DataPath, "cannons.png"), shared);
			Assert.Contains("android.intent.extra.TEXT=I just scored " + score + " on ", shared);
		}
	}

	[Fact]
	public void LeaderboardSignsInShowsTheBoardAndGetsTheRankedBestScore()
	{
		using (Session session = new Session())
		{
			string board = session.Do("click main_Gui/leaderboard_Btn");
			Assert.Contains("[social] leaderboard " + GoogleScript.leaderboard_score + ":", board);

			// One click on next difficulty must save RANKED, and that mode's best score is the one
			// reported.
			session.Do("click main_Gui/play_Btn", "click aiDifficulty_Gui/nextDifficulty_Btn", "click aiDifficulty_Gui/ok_Btn", "wait 0.5");
			Assert.Equal("RANKED", PlayerPrefs_Saves.LoadDifficulty());
			string over = DieAt(session, 3);
			int best = PlayerPrefs_Saves.LoadBestScoreRANKED();
			Assert.True(best > 0);
			Assert.Contains("[social] score " + best + " reported to " + GoogleScript.leaderboard_score, over);

			Assert.Contains("[social] achievements of ", session.Do("call ALManager ALManager ShowAchievements"));
		}
	}

	[Fact]
	public void EveryProductButtonIsAnsweredUnpaidAndGrantsNothing()
	{
		using (Session session = new Session())
		{
			session.Do("click main_Gui/inAppGui_Btn", "wait 1");
			// Snapshots every saved preference so the comparison below proves the unpaid taps
			// changed none.
			var before = EngineHost.Prefs.ToDictionary(p => p.Key, p => p.Value);
			string tapped = session.Do(Products.Select(p => "click inApp_Gui/" + p).ToArray());
			// Each product button must log exactly one failure line and no processed purchase.
			Assert.Equal(Products.Length, Count(tapped, "OnPurchaseFailed: FAIL"));
			Assert.DoesNotContain("ProcessPurchase", tapped);
			Assert.Equal(before, EngineHost.Prefs.ToDictionary(p => p.Key, p => p.Value));
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	static readonly string[] Products = { "noAds_Btn", "unlockAll_Btn", "unlockClassic", "unlockLegendary", "unlockHats", "packGemsLow", "packGemsMid", "packGemsHigh", "maxStats_Btn" };

	[Fact]
	public void EachPaidProductGrantsItsGoods()
	{
		using (Session session = new Session())
		{
			PlayerPrefs_Players skins = Object.FindObjectOfType<PlayerPrefs_Players>();
			session.Do("click main_Gui/inAppGui_Btn", "wait 1");
			string Buy(string button)
			{
				// PayNextPurchase comes before each click, and the reply must mention paid.
				StoreStandIn.PayNextPurchase();
				string said = session.Do("click inApp_Gui/" + button);
				Assert.Contains("paid", said);
				return said;
			}

			Buy("packGemsLow");
			Assert.Equal(1200, PlayerPrefs_Saves.LoadConsumables());
			Buy("packGemsMid");
			// Gem totals are cumulative: the mid pack adds 3000 to 1200, and the high pack adds
			// 8000 to 4200.
			Assert.Equal(4200, PlayerPrefs_Saves.LoadConsumables());
			Buy("packGemsHigh");
			Assert.Equal(12200, PlayerPrefs_Saves.LoadConsumables());

			Buy("noAds_Btn");
			Assert.False(PlayerPrefs_Saves.LoadCanShowAds());
			Buy("maxStats_Btn");
			Assert.True(PlayerPrefs_Saves.LoadAreStatsMaxed());

			Buy("unlockClassic");
			Assert.False(PlayerPrefs_Saves.LoadLockedClassicPlayers());
			Assert.All(skins.Players_SetUp, s => Assert.Equal("unlocked", s.status));
			// Unlocking the classic skins leaves at least one legendary skin locked.
			Assert.Contains(skins.PlayersLegendary_SetUp, s => s.status == "locked");
			Buy("unlockLegendary");
			Assert.False(PlayerPrefs_Saves.LoadLockedLegendaryPlayers());
			Assert.All(skins.PlayersLegendary_SetUp, s => Assert.Equal("unlocked", s.status));
			Buy("unlockHats");
			Assert.False(PlayerPrefs_Saves.LoadLockedHatsPlayers());
			Assert.All(skins.PlayersHats_SetUp, s => Assert.Equal("unlocked", s.status));
			// The overall locked flag stays set after the three separate unlocks; only the
			// unlock-all product clears it.
			Assert.True(PlayerPrefs_Saves.LoadLockedPlayers());
			Buy("unlockAll_Btn");
			Assert.False(PlayerPrefs_Saves.LoadLockedPlayers());
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void StoreSwitchRestoresOnIosAndSaysNotAvailableOnAmazon()
	{
		try
		{
			EngineHost.Platform = RuntimePlatform.IPhonePlayer;
			using (Session session = new Session())
			{
				PackagesManager packages = Object.FindObjectOfType<PackagesManager>();
				// whichStore is set on the live manager before SetStateRestoreBtn runs, so the
				// restore button follows the iOS setting.
				packages.whichStore = App_Stores.IOS;
				session.Do("call Ui_Manager Ui_Manager SetStateRestoreBtn", "click main_Gui/shop_Btn", "wait 1");
				Assert.Contains("RestorePurchases continuing: True", session.Do("click shopSelect_Gui/restorePurchases_Btn"));

				packages.whichStore = App_Stores.Amazon;
				string amazon = session.Do("click shopSelect_Gui/unlockAll_Btn");
				// On this store the button only shows the not-available message, and no store line
				// is logged. Answering CLOSED dismisses the message.
				Assert.Contains("[pop-up] message: \" Not Available !\" \"Coming Soon !\"", amazon);
				Assert.DoesNotContain("[store]", amazon);
				session.Do("answer CLOSED");
			}
		}
		finally
		{
			// The platform is static, so it is reset here even when an assertion fails.
			EngineHost.Platform = RuntimePlatform.Android;
		}
	}
}
