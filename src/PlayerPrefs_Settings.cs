using UnityEngine;

/// <summary>
/// Static wrapper over PlayerPrefs for the settings. Bools are stored as ints, 1 or 0; a missing key
/// reads as the first-run value: sound and music on, both pop-ups shown, the first tutorial tab.
/// </summary>
public class PlayerPrefs_Settings
{
	const string SoundSetUp = "SoundSetUp";
	const string MusicSetUp = "MusicSetUp";
	const string ShowRatePopUp = "ShowRatePopUp";
	const string ShowAIPopUp = "ShowAIPopUp";
	const string TutorialStartMenu = "TutorialStartMenu";

	public static void SaveSoundSetUp(bool status)
	{
		PlayerPrefs.SetInt(SoundSetUp, status ? 1 : 0);
	}

	public static bool LoadSoundSetUp()
	{
		return PlayerPrefs.GetInt(SoundSetUp, 1) == 1;
	}

	public static void SaveMusicSetUp(bool status)
	{
		PlayerPrefs.SetInt(MusicSetUp, status ? 1 : 0);
	}

	public static bool LoadMusicSetUp()
	{
		return PlayerPrefs.GetInt(MusicSetUp, 1) == 1;
	}

	public static void SaveCanShowRatePopUp(bool status)
	{
		PlayerPrefs.SetInt(ShowRatePopUp, status ? 1 : 0);
	}

	public static bool LoadShowRatePopUp()
	{
		return PlayerPrefs.GetInt(ShowRatePopUp, 1) == 1;
	}

	public static void SaveCanShowAIPopUp(bool status)
	{
		PlayerPrefs.SetInt(ShowAIPopUp, status ? 1 : 0);
	}

	public static bool LoadShowAIPopUp()
	{
		return PlayerPrefs.GetInt(ShowAIPopUp, 1) == 1;
	}

	/// <summary>
	/// 0 controls, 1 upgrades, 2 buffs.
	/// </summary>
	public static void SaveTutorialStartMenu(int panel)
	{
		PlayerPrefs.SetInt(TutorialStartMenu, panel);
	}

	public static int LoadTutorialStartMenu()
	{
		return PlayerPrefs.GetInt(TutorialStartMenu, 0);
	}
}
