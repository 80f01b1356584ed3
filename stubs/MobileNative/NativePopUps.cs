// Stand-in for the device's native dialog layer behind Mobile Native Pop Ups: a shown pop-up is printed and waits here for its answer.
using System;
using System.Collections.Generic;

public static class NativePopUps
{
	private class Shown
	{
		public string text;
		public MNDialogResult[] results;
		public Action<MNDialogResult> close;
	}

	// The last shown pop-up is on top; it is the one the user answers.
	private static readonly List<Shown> shown = new List<Shown>();

	public static bool Pending
	{
		get { return shown.Count > 0; }
	}

	public static string Describe()
	{
		if (shown.Count == 0)
		{
			return "no pop-up is showing";
		}
		string text = shown[shown.Count - 1].text;
		if (shown.Count > 1)
		{
			text += " (" + (shown.Count - 1) + " more below)";
		}
		return text;
	}

	public static bool Answer(string result)
	{
		if (shown.Count == 0)
		{
			Console.WriteLine("[pop-up] no pop-up is showing");
			return false;
		}
		Shown top = shown[shown.Count - 1];
		MNDialogResult answer;
		if (string.IsNullOrWhiteSpace(result) || !char.IsLetter(result.Trim()[0]) || !Enum.TryParse(result.Trim(), true, out answer)
			|| Array.IndexOf(top.results, answer) < 0)
		{
			Console.WriteLine("[pop-up] this pop-up answers " + string.Join(", ", top.results) + ", not " + result);
			return false;
		}
		shown.RemoveAt(shown.Count - 1);
		Console.WriteLine("[pop-up] answered " + answer);
		top.close(answer);
		return true;
	}

	internal static void Show(string kind, string title, string message, string[] buttons, MNDialogResult[] results, Action<MNDialogResult> close)
	{
		string text = kind + ": \"" + title + "\" \"" + message.Replace("\n", " ") + "\"";
		for (int i = 0; i < results.Length; i++)
		{
			text += " [" + results[i] + ": " + buttons[i] + "]";
		}
		shown.Add(new Shown { text = text, results = results, close = close });
		Console.WriteLine("[pop-up] " + text);
	}
}
