using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skins of the shop and their saves: each skin's status under its columnName, and the selected
/// skin.
/// </summary>
public class PlayerPrefs_Players : MonoBehaviour
{
	const string SelectedPlayer = "SelectedPlayer";

	public PlayersSetUp[] Players_SetUp;
	public PlayersSetUp[] PlayersLegendary_SetUp;
	public PlayersSetUp[] PlayersHats_SetUp;

	/// <summary>
	/// Classic, then Legendary, then Hats; the first entry is the default skin.
	/// </summary>
	public List<PlayersSetUp> AllShopPlayers
	{
		get
		{
			List<PlayersSetUp> all = new List<PlayersSetUp>(Players_SetUp);
			all.AddRange(PlayersLegendary_SetUp);
			all.AddRange(PlayersHats_SetUp);
			return all;
		}
	}

	/// <summary>
	/// Made before every other save reader of the scene, so the first-run saves are written here; on
	/// later runs Saves_Creation finds every key and writes nothing.
	/// </summary>
	void Awake()
	{
		PlayerPrefs_Saves.Saves_Creation();
		// Loaded before any Start, so Ui_Manager draws the saved locks.
		foreach (PlayersSetUp player in AllShopPlayers)
		{
			player.status = PlayerPrefs.GetString(player.columnName, player.status);
		}
	}

	public string[] ReturnAllPlayers()
	{
		List<PlayersSetUp> all = AllShopPlayers;
		string[] names = new string[all.Count];
		for (int i = 0; i < all.Count; i++)
		{
			names[i] = all[i].columnName;
		}
		return names;
	}

	/// <summary>
	/// A body that is not in the shop, such as the AI's "Default", turns as a whole tank.
	/// </summary>
	public RotateType ReturnRotateType(string columnName)
	{
		foreach (PlayersSetUp player in AllShopPlayers)
		{
			if (player.columnName == columnName)
			{
				return player.rotateType;
			}
		}
		return RotateType.TANK_FULL;
	}

	/// <summary>
	/// Clears the saved statuses, so the next start shows the first-run locks again.
	/// </summary>
	public void ResetPlayersSave()
	{
		foreach (PlayersSetUp player in AllShopPlayers)
		{
			PlayerPrefs.DeleteKey(player.columnName);
		}
	}

	public static void UnLockPlayer(string columnName)
	{
		PlayerPrefs.SetString(columnName, "unlocked");
	}

	public static void SaveSelectedPlayer_Name(string columnName)
	{
		PlayerPrefs.SetString(SelectedPlayer, columnName);
	}

	public static string LoadSelectedPlayer_Name()
	{
		return PlayerPrefs.GetString(SelectedPlayer);
	}
}
