// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are printed instead of sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	/// <summary>
	/// Only Ok exists here; Unity's enum also has failure values such as NotInitialized.
	/// </summary>
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Console.WriteLine("[analytics] " + customEventName);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string text = "[analytics] " + customEventName;
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
				{
					text += " " + pair.Key + "=" + pair.Value;
				}
			}
			Console.WriteLine(text);
			return AnalyticsResult.Ok;
		}
	}
}
