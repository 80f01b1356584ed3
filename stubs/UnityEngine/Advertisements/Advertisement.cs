// Stand-in for Unity Ads (UnityEngine.Advertisements): the project's placements are always filled and a shown ad plays to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Unity Ads' default placements of a project.
		private static readonly HashSet<string> placements = new HashSet<string> { "video", "rewardedVideo" };

		public static bool IsReady(string placementId)
		{
			return placementId != null && placements.Contains(placementId);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result;
			if (IsReady(placementId))
			{
				Console.WriteLine("[ad] Unity Ads: " + placementId + " shown and watched to the end");
				result = ShowResult.Finished;
			}
			else
			{
				Console.WriteLine("[ad] Unity Ads: no placement " + placementId);
				result = ShowResult.Failed;
			}
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
