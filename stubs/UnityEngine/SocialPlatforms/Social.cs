// Stand-in for Unity's social API (UnityEngine.Social): a local game service that keeps the reported scores per board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static LocalUser user = new LocalUser();
		private static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		// A new start of the app: the player is not signed in yet; the boards keep their scores.
		internal static void SignOut()
		{
			user = new LocalUser();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool done = user.authenticated;
			if (done)
			{
				List<long> scores;
				if (!boards.TryGetValue(board, out scores))
				{
					scores = new List<long>();
					boards[board] = scores;
				}
				scores.Add(score);
				Console.WriteLine("[social] score " + score + " reported to " + board);
			}
			else
			{
				Console.WriteLine("[social] score not reported: not signed in");
			}
			if (callback != null)
			{
				callback(done);
			}
		}

		public static void ShowLeaderboardUI()
		{
			if (!user.authenticated)
			{
				Console.WriteLine("[social] leaderboards: not signed in");
				return;
			}
			if (boards.Count == 0)
			{
				Console.WriteLine("[social] leaderboards: no scores yet");
				return;
			}
			foreach (KeyValuePair<string, List<long>> board in boards)
			{
				string text = "[social] leaderboard " + board.Key + ":";
				int rank = 1;
				foreach (long score in board.Value.OrderByDescending(s => s))
				{
					text += " " + rank + ". " + user.userName + " " + score;
					rank++;
				}
				Console.WriteLine(text);
			}
		}

		public static void ShowAchievementsUI()
		{
			if (!user.authenticated)
			{
				Console.WriteLine("[social] achievements: not signed in");
				return;
			}
			// Nothing reports achievement progress, so none is unlocked.
			Console.WriteLine("[social] achievements of " + user.userName + ": none unlocked");
		}
	}
}
