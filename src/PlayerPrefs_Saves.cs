/*
 * Static wrapper over Unity's PlayerPrefs that stores the game's flags, name, difficulty, best
 * scores, stat levels, server region and a run-once flag under fixed key strings. Saves_Creation
 * has to run before the Load methods are relied on, because it writes the defaults for any missing
 * key. Before that, a Load on a missing key returns 0, false or an empty string instead. Flags are
 * stored as ints, 1 for true and 0 for false, and the best-score setters only ever write higher
 * scores. Setters change PlayerPrefs in memory only; the one explicit PlayerPrefs.Save here is in
 * Saves_Creation.
 */
using UnityEngine;

public class PlayerPrefs_Saves
{

	// Bools
	const string Consumables = "Consumables";
	const string CanShowAds = "CanShowAds";
	const string AreStatsMaxed = "AreStatsMaxed";
	const string LockedPlayers = "LockedPlayers";
	const string LockedClassicPlayers = "LockedClassicPlayers";
	const string LockedLegendaryPlayers = "LockedLegendaryPlayers";
	const string LockedHatsPlayers = "LockedHatsPlayers";

	// Strings
	const string PlayerName = "PlayerName";
	/// <summary>
	/// Keys are matched by exact text, so this spelling must stay as it is or existing saved
	/// difficulties are no longer found.
	/// </summary>
	const string Difficutly = "Difficutly";

	// Ints
	const string BestScoreBEGINNER = "BestScoreBEGINNER";
	const string BestScoreINTERMEDIATE = "BestScoreINTERMEDIATE";
	const string BestScoreRANKED = "BestScoreRANKED";
	const string BestScoreMP = "BestScoreMP";

	// Stats 
	const string HealthLvL = "HealthLvL";
	const string HealLvL = "HealLvL";
	const string SpeedLvL = "SpeedLvL";
	const string BodyDamageLvL = "BodyDamageLvL";
	const string DamageLvL = "DamageLvL";
	const string AttackSpeedLvL = "AttackSpeedLvL";
	const string BulletSpeedLvL = "BulletSpeedLvL";
	const string BulletPenetrationLvL = "BulletPenetrationLvL";

	// Server settings
	const string ServerRegion = "ServerRegion";


	const string RunOnlyOnce = "RunOnlyOnce";
	// Functions



	public static void Saves_Creation()
	{
		// Counts the keys written in this call. There are 23 keys, so the count reaches 23 only
		// when none existed, as on a first launch.
		int savesCreated = 0;

		// Consumables is kept as a plain int count, starting at 0, even though it sits among the
		// bool keys.
		if (!PlayerPrefs.HasKey(Consumables)) { PlayerPrefs.SetInt(Consumables, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(CanShowAds)) { SaveCanShowAds(true); savesCreated++; }
		if (!PlayerPrefs.HasKey(AreStatsMaxed)) { SaveAreStatsMaxed(false); savesCreated++; }
		// Each Locked flag is a single on/off value for its whole group, and all four start at
		// true.
		if (!PlayerPrefs.HasKey(LockedPlayers)) { SaveLockedPlayers(true); savesCreated++; }
		if (!PlayerPrefs.HasKey(LockedClassicPlayers)) { SaveLockedClassicPlayers(true); savesCreated++; }
		if (!PlayerPrefs.HasKey(LockedLegendaryPlayers)) { SaveLockedLegendaryPlayers(true); savesCreated++; }
		if (!PlayerPrefs.HasKey(LockedHatsPlayers)) { SaveLockedHatsPlayers(true); savesCreated++; }

		if (!PlayerPrefs.HasKey(PlayerName)) { PlayerPrefs_Saves.SavePlayer_Name(string.Empty); savesCreated++; }
		if (!PlayerPrefs.HasKey(PlayerPrefs_Saves.Difficutly)) { PlayerPrefs.SetString(PlayerPrefs_Saves.Difficutly, "INTERMEDIATE"); savesCreated++; }

		// 4 Saves after all the updates (saved from version 1.0)
		if (!PlayerPrefs.HasKey(BestScoreBEGINNER)) { PlayerPrefs.SetInt(BestScoreBEGINNER, 0); savesCreated++; }
		// Seeds the intermediate best score from the older single "BestScore" key. GetInt gives 0
		// when that key is absent too.
		if (!PlayerPrefs.HasKey(BestScoreINTERMEDIATE)) { PlayerPrefs.SetInt(BestScoreINTERMEDIATE, PlayerPrefs.GetInt("BestScore")); savesCreated++; }
		if (!PlayerPrefs.HasKey(BestScoreRANKED)) { PlayerPrefs.SetInt(BestScoreRANKED, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(BestScoreMP)) { PlayerPrefs.SetInt(BestScoreMP, 0); savesCreated++; }

		if (!PlayerPrefs.HasKey(HealthLvL)) { PlayerPrefs.SetInt(HealthLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(HealLvL)) { PlayerPrefs.SetInt(HealLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(SpeedLvL)) { PlayerPrefs.SetInt(SpeedLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(BodyDamageLvL)) { PlayerPrefs.SetInt(BodyDamageLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(DamageLvL)) { PlayerPrefs.SetInt(DamageLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(AttackSpeedLvL)) { PlayerPrefs.SetInt(AttackSpeedLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(BulletSpeedLvL)) { PlayerPrefs.SetInt(BulletSpeedLvL, 0); savesCreated++; }
		if (!PlayerPrefs.HasKey(BulletPenetrationLvL)) { PlayerPrefs.SetInt(BulletPenetrationLvL, 0); savesCreated++; }

		if (!PlayerPrefs.HasKey(PlayerPrefs_Saves.ServerRegion)) { PlayerPrefs.SetString(PlayerPrefs_Saves.ServerRegion, "USA");savesCreated++;}
		if (!PlayerPrefs.HasKey(RunOnlyOnce)) {SaveRunOnlyOnce(true);savesCreated++;}

		// Only a full creation forces PlayerPrefs.Save. When only some keys were missing, their
		// defaults are set but not explicitly saved here.
		if (savesCreated == 23)
		{
			Debug.Log("PlayerPrefs Saves Created");
			PlayerPrefs.Save();
		}

	}



	/// <summary>
	/// Adds to the stored count instead of replacing it, with no bounds: stored 5 then
	/// SaveConsumables(3) gives 8, and SaveConsumables(-2) then gives 6.
	/// </summary>
	public static void SaveConsumables(int newConsumables)
	{
		int consumables = LoadConsumables();
		consumables += newConsumables;

		PlayerPrefs.SetInt(Consumables, consumables);
	}

	public static int LoadConsumables()
	{
		return PlayerPrefs.GetInt(Consumables);
	}

	public static void SaveCanShowAds(bool status)
	{
		int canShowAdsInt = status ? 1 : 0;
		PlayerPrefs.SetInt(CanShowAds, canShowAdsInt);
	}

	public static bool LoadCanShowAds()
	{
		// Only a stored 1 reads as true. Read before Saves_Creation, the key is missing and GetInt
		// returns 0, so this reports false even though the default written later is true.
		bool canShowAdsBool = PlayerPrefs.GetInt(CanShowAds) == 1 ? true : false;
		return canShowAdsBool;
	}

	public static void SaveAreStatsMaxed(bool status)
	{
		int areStatsMaxInt = status ? 1 : 0;
		PlayerPrefs.SetInt(AreStatsMaxed, areStatsMaxInt);
	}

	public static bool LoadAreStatsMaxed()
	{
		bool areStatsMaxBool = PlayerPrefs.GetInt(AreStatsMaxed) == 1 ? true : false;
		return areStatsMaxBool;
	}

	public static void SavePlayer_Name(string name)
	{
		PlayerPrefs.SetString(PlayerName, name);
	}

	public static string LoadPlayer_Name()
	{
		return PlayerPrefs.GetString(PlayerName);
	}

	public static void SaveLockedPlayers(bool status)
	{
		int lockedPlayersInt = status ? 1 : 0;
		PlayerPrefs.SetInt(LockedPlayers, lockedPlayersInt);
	}

	public static bool LoadLockedPlayers()
	{
		bool lockedPlayersBool = PlayerPrefs.GetInt(LockedPlayers) == 1 ? true : false;
		return lockedPlayersBool;
	}

	public static void SaveLockedClassicPlayers(bool status)
	{
		int lockedPlayersInt = status ? 1 : 0;
		PlayerPrefs.SetInt(LockedClassicPlayers, lockedPlayersInt);
	}

	public static bool LoadLockedClassicPlayers()
	{
		bool lockedPlayersBool = PlayerPrefs.GetInt(LockedClassicPlayers) == 1 ? true : false;
		return lockedPlayersBool;
	}

	public static void SaveLockedLegendaryPlayers(bool status)
	{
		int lockedPlayersInt = status ? 1 : 0;
		PlayerPrefs.SetInt(LockedLegendaryPlayers, lockedPlayersInt);
	}

	public static bool LoadLockedLegendaryPlayers()
	{
		bool lockedPlayersBool = PlayerPrefs.GetInt(LockedLegendaryPlayers) == 1 ? true : false;
		return lockedPlayersBool;
	}

	public static void SaveLockedHatsPlayers(bool status)
	{
		int lockedPlayersInt = status ? 1 : 0;
		PlayerPrefs.SetInt(LockedHatsPlayers, lockedPlayersInt);
	}

	public static bool LoadLockedHatsPlayers()
	{
		bool lockedPlayersBool = PlayerPrefs.GetInt(LockedHatsPlayers) == 1 ? true : false;
		return lockedPlayersBool;
	}

	/// <summary>
	/// Any string is stored as given; nothing here checks it against the names used in the
	/// best-score keys.
	/// </summary>
	public static void SaveDifficulty(string difficulty)
	{
		PlayerPrefs.SetString(PlayerPrefs_Saves.Difficutly, difficulty);
	}

	public static string LoadDifficulty()
	{
		return PlayerPrefs.GetString(PlayerPrefs_Saves.Difficutly);
	}

	/// <summary>
	/// Writes only a strictly higher score and reports whether it did: with 120 stored, 120 returns
	/// false and changes nothing, while 150 is stored and returns true. A missing key loads as 0,
	/// so any positive score counts as a record. The three other best-score setters work the same
	/// way.
	/// </summary>
	public static bool SaveBestScoreBEGINNER(int score)
	{
		bool hasRecord = false;

		if (score > LoadBestScoreBEGINNER())
		{
			PlayerPrefs.SetInt(BestScoreBEGINNER, score);
			hasRecord = true;
		}

		return hasRecord;
	}

	public static int LoadBestScoreBEGINNER()
	{
		return PlayerPrefs.GetInt(BestScoreBEGINNER);
	}


	public static bool SaveBestScoreINTERMEDIATE(int score)
	{
		bool hasRecord = false;

		if (score > LoadBestScoreINTERMEDIATE())
		{
			PlayerPrefs.SetInt(BestScoreINTERMEDIATE, score);
			hasRecord = true;
		}

		return hasRecord;
	}

	public static int LoadBestScoreINTERMEDIATE()
	{
		return PlayerPrefs.GetInt(BestScoreINTERMEDIATE);
	}

	public static bool SaveBestScoreRANKED(int score)
	{
		bool hasRecord = false;

		if (score > LoadBestScoreRANKED())
		{
			PlayerPrefs.SetInt(BestScoreRANKED, score);
			hasRecord = true;
		}

		return hasRecord;
	}

	public static int LoadBestScoreRANKED()
	{
		return PlayerPrefs.GetInt(BestScoreRANKED);
	}


	public static bool SaveBestScoreMP(int score)
	{
		bool hasRecord = false;

		if (score > LoadBestScoreMP())
		{
			PlayerPrefs.SetInt(BestScoreMP, score);
			hasRecord = true;
		}

		return hasRecord;
	}

	public static int LoadBestScoreMP()
	{
		return PlayerPrefs.GetInt(BestScoreMP);
	}

	/// <summary>
	/// Stat levels are stored exactly as passed, with no range check here.
	/// </summary>
	public static void SaveHealthLvL(int lvl)
	{
		PlayerPrefs.SetInt(HealthLvL, lvl);
	}

	public static int LoadHealthLvL()
	{
		return PlayerPrefs.GetInt(HealthLvL);
	}

	public static void SaveHealLvL(int lvl)
	{
		PlayerPrefs.SetInt(HealLvL, lvl);
	}

	public static int LoadHealLvL()
	{
		return PlayerPrefs.GetInt(HealLvL);
	}

	public static void SaveSpeedLvL(int lvl)
	{
		PlayerPrefs.SetInt(SpeedLvL, lvl);
	}

	public static int LoadSpeedLvL()
	{
		return PlayerPrefs.GetInt(SpeedLvL);
	}

	public static void SaveBodyDamageLvL(int lvl)
	{
		PlayerPrefs.SetInt(BodyDamageLvL, lvl);
	}

	public static int LoadBodyDamageLvL()
	{
		return PlayerPrefs.GetInt(BodyDamageLvL);
	}

	public static void SaveDamageLvL(int lvl)
	{
		PlayerPrefs.SetInt(DamageLvL, lvl);
	}

	public static int LoadDamageLvL()
	{
		return PlayerPrefs.GetInt(DamageLvL);
	}

	public static void SaveAttackSpeedLvL(int lvl)
	{
		PlayerPrefs.SetInt(AttackSpeedLvL, lvl);
	}

	public static int LoadAttackSpeedLvL()
	{
		return PlayerPrefs.GetInt(AttackSpeedLvL);
	}

	public static void SaveBulletSpeedLvL(int lvl)
	{
		PlayerPrefs.SetInt(BulletSpeedLvL, lvl);
	}

	public static int LoadBulletSpeedLvL()
	{
		return PlayerPrefs.GetInt(BulletSpeedLvL);
	}

	public static void SaveBulletPenetrationLvL(int lvl)
	{
		PlayerPrefs.SetInt(BulletPenetrationLvL, lvl);
	}

	public static int LoadBulletPenetrationLvL()
	{
		return PlayerPrefs.GetInt(BulletPenetrationLvL);
	}

	public static void SaveServerRegion(string region)
	{
		PlayerPrefs.SetString(PlayerPrefs_Saves.ServerRegion, region);
	}

	/// <summary>
	/// Returns an empty string if read before Saves_Creation writes the "USA" default.
	/// </summary>
	public static string LoadServerRegion()
	{
		return PlayerPrefs.GetString(PlayerPrefs_Saves.ServerRegion);
	}

	public static void SaveRunOnlyOnce(bool status)
	{
		// Stored as 1 or 0. Saves_Creation starts it at true, and LoadRunOnlyOnce reads only 1 as
		// true.
		PlayerPrefs.SetInt(RunOnlyOnce, status ? 1 : 0);
	}

	public static bool LoadRunOnlyOnce()
	{
		return PlayerPrefs.GetInt(RunOnlyOnce) == 1 ? true : false;
	}
}
