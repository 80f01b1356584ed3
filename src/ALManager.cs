using System;
using UnityEngine;

/// <summary>
/// Achievements and leaderboards of the platform's game service (Google Play Games, Game Center),
/// through Social.
/// </summary>
public class ALManager : MonoBehaviour
{
	void Start()
	{
		SignIn(Synchronize);
	}

	public void ShowAchievements()
	{
		SignIn(Social.ShowAchievementsUI);
	}

	public void ShowLeaderboards()
	{
		SignIn(Social.ShowLeaderboardUI);
	}

	/// <summary>
	/// Reports the RANKED best score; the other difficulties have no leaderboard.
	/// </summary>
	public void Synchronize()
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(PlayerPrefs_Saves.LoadBestScoreRANKED(), GoogleScript.leaderboard_score, success => { });
		}
	}

	private void SignIn(Action onSignedIn)
	{
		if (Social.localUser.authenticated)
		{
			onSignedIn();
			return;
		}
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				onSignedIn();
			}
		});
	}
}
