// The start's host: loads the scenes, runs frames and turns typed commands into a player's taps, drags and key presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the console: one instance loads MainScene and runs one command at a time.
/// Tests use it the same way as the program does.
/// </summary>
public partial class Host
{
	public const float FrameTime = 1f / 60f;

	/// <summary>
	/// The exception that stopped MainScene from loading, or null.
	/// </summary>
	public Exception StartError { get; private set; }

	/// <summary>
	/// persistentDataPath: the folder for saves; null keeps the engine's default (PERSISTENT_DATA_PATH, else ./persistent).
	/// </summary>
	public Host(string persistentDataPath = null)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.Reset();
		if (!string.IsNullOrEmpty(persistentDataPath))
		{
			EngineHost.PersistentDataPath = Path.GetFullPath(persistentDataPath);
		}
		EngineHost.RegisterScene("MainScene", MainScene.Build);
		EngineHost.RegisterScene("MultiplayerScene", MultiplayerScene.Build);
		try
		{
			EngineHost.LoadScene("MainScene");
			Frame();
		}
		catch (Exception e)
		{
			StartError = e;
			Report(e);
		}
	}

	public bool QuitRequested
	{
		get { return EngineHost.QuitRequested; }
	}

	/// <summary>
	/// Runs one command line. Blank lines and lines starting with '#' are ignored.
	/// A command's exception is printed and the session goes on.
	/// </summary>
	public void Do(string line)
	{
		string text = line.Trim();
		if (text.Length == 0 || text.StartsWith("#"))
		{
			return;
		}
		string command = text;
		string rest = string.Empty;
		int space = IndexOfSpace(text);
		if (space >= 0)
		{
			command = text.Substring(0, space);
			rest = text.Substring(space + 1).Trim();
		}
		try
		{
			Run(command.ToLowerInvariant(), rest);
		}
		catch (CommandError e)
		{
			Say(command + ": " + e.Message);
		}
		catch (Exception e)
		{
			Report(e);
		}
	}

	void Run(string command, string rest)
	{
		List<string> args = Tokens(rest);
		switch (command)
		{
			case "wait":
				Need(args, 1, "wait S");
				Wait(ParseFloat(args[0]));
				return;
			case "show":
				Show();
				return;
			case "get":
				Need(args, 2, "get NAME COMPONENT.MEMBER");
				Get(args[0], args[1]);
				return;
			case "prefs":
				Prefs();
				return;
			case "server":
				Need(args, 1, "server start|stop|log|send CMD KEY=VALUE...|leave ID");
				Server(args);
				return;
			case "quit":
				Application.Quit();
				Say("quit");
				return;
		}
		bool known;
		try
		{
			known = Input(command, args, rest);
		}
		catch (Exception e) when (!(e is CommandError))
		{
			// A handler's exception, as Unity logs it; the frame still runs.
			Report(e);
			known = true;
		}
		if (!known)
		{
			Say("unknown command: " + command + " (commands: wait, click, toggle, type, slide, down, drag, up, key, answer, call, show, get, prefs, server, quit)");
			return;
		}
		// Every input takes one frame, whether or not it reached anything, so that its effects (end-of-frame
		// scene loads and destroys) happen before the next command.
		Frame();
	}

	/// <summary>
	/// The input commands (a finger, a key, a pop-up answer, an inspector call). False for an unknown command.
	/// </summary>
	bool Input(string command, List<string> args, string rest)
	{
		switch (command)
		{
			case "click":
				Need(args, 1, "click NAME");
				Click(args[0]);
				return true;
			case "toggle":
				Need(args, 2, "toggle NAME on|off");
				SetToggle(args[0], args[1]);
				return true;
			case "type":
				Need(args, 1, "type NAME TEXT");
				Type(args[0], TextAfterFirstToken(rest));
				return true;
			case "slide":
				Need(args, 2, "slide NAME V");
				Slide(args[0], ParseFloat(args[1]));
				return true;
			case "down":
			case "drag":
			case "up":
				Need(args, command == "drag" ? 3 : 1, command + " NAME X Y");
				Pointer(command, args);
				return true;
			case "key":
				Need(args, 1, "key KEYCODE");
				Key(args[0]);
				return true;
			case "answer":
				Need(args, 1, "answer RESULT");
				Answer(args[0]);
				return true;
			case "call":
				Need(args, 3, "call NAME COMPONENT METHOD [ARGS]");
				Call(args);
				return true;
		}
		return false;
	}

	#region Frames
	/// <summary>
	/// Runs one frame of 1/60 s.
	/// </summary>
	public void Frame()
	{
		EngineHost.Frame(FrameTime);
	}

	/// <summary>
	/// Runs S seconds of frames at 60 frames a second (stops early when the application quits).
	/// </summary>
	public void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds * 60.0);
		for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
		{
			Frame();
		}
	}
	#endregion

	#region Output
	static void Say(string text)
	{
		Console.Out.WriteLine(text);
	}

	/// <summary>
	/// Prints an exception: type and message, its first frames, and what caused it.
	/// </summary>
	public static void Report(Exception e)
	{
		while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null)
		{
			e = e.InnerException;
		}
		Say("exception " + e.GetType().Name + ": " + e.Message);
		if (e.StackTrace != null)
		{
			string[] frames = e.StackTrace.Split('\n');
			int shown = 0;
			foreach (string frame in frames)
			{
				string f = frame.Trim();
				if (f.Length == 0)
				{
					continue;
				}
				Say("  " + f);
				if (++shown == 5)
				{
					break;
				}
			}
		}
		if (e.InnerException != null)
		{
			Say("caused by:");
			Report(e.InnerException);
		}
	}

	/// <summary>
	/// A value as the inspector would show it, on one line.
	/// </summary>
	public static string Format(object value)
	{
		if (value == null)
		{
			return "null";
		}
		if (value is UnityEngine.Object uo)
		{
			if (uo == null)
			{
				return "null (destroyed " + value.GetType().Name + ")";
			}
			return "\"" + uo.name + "\" (" + value.GetType().Name + ")";
		}
		if (value is string s)
		{
			return Quote(s);
		}
		if (value is bool b)
		{
			return b ? "true" : "false";
		}
		if (value is float f)
		{
			return f.ToString(CultureInfo.InvariantCulture);
		}
		if (value is double d)
		{
			return d.ToString(CultureInfo.InvariantCulture);
		}
		if (value is System.Collections.IDictionary dict)
		{
			return Items("{" + dict.Count + "}", dict, item =>
			{
				System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)item;
				return Format(entry.Key) + ": " + Format(entry.Value);
			});
		}
		if (value is System.Collections.IEnumerable list && !(value is Component))
		{
			System.Collections.ICollection collection = value as System.Collections.ICollection;
			return Items("[" + (collection != null ? collection.Count.ToString() : "?") + "]", list, Format);
		}
		if (value is IFormattable formattable)
		{
			return formattable.ToString(null, CultureInfo.InvariantCulture);
		}
		return value.ToString();
	}

	/// <summary>
	/// A count, then the first 20 items of a collection.
	/// </summary>
	static string Items(string count, System.Collections.IEnumerable items, Func<object, string> format)
	{
		StringBuilder sb = new StringBuilder(count);
		int n = 0;
		foreach (object item in items)
		{
			sb.Append(n == 0 ? " " : ", ").Append(format(item));
			if (++n == 20)
			{
				sb.Append(", ...");
				break;
			}
		}
		return sb.ToString();
	}

	static string Quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n").Replace("\"", "\\\"") + "\"";
	}
	#endregion

	#region Parsing
	static int IndexOfSpace(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsWhiteSpace(text[i]))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Splits on white space; "double quotes" keep spaces in a word.
	/// </summary>
	public static List<string> Tokens(string text)
	{
		List<string> tokens = new List<string>();
		StringBuilder current = new StringBuilder();
		bool inQuotes = false;
		bool any = false;
		foreach (char c in text)
		{
			if (c == '"')
			{
				inQuotes = !inQuotes;
				any = true;
			}
			else if (char.IsWhiteSpace(c) && !inQuotes)
			{
				if (any)
				{
					tokens.Add(current.ToString());
					current.Clear();
					any = false;
				}
			}
			else
			{
				current.Append(c);
				any = true;
			}
		}
		if (any)
		{
			tokens.Add(current.ToString());
		}
		return tokens;
	}

	/// <summary>
	/// The raw text after the first word (the text of `type NAME TEXT`), without surrounding quotes.
	/// </summary>
	static string TextAfterFirstToken(string rest)
	{
		string text;
		if (rest.StartsWith("\""))
		{
			int close = rest.IndexOf('"', 1);
			text = close < 0 ? string.Empty : rest.Substring(close + 1);
		}
		else
		{
			int space = IndexOfSpace(rest);
			text = space < 0 ? string.Empty : rest.Substring(space + 1);
		}
		text = text.Trim();
		if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
		{
			text = text.Substring(1, text.Length - 2);
		}
		return text;
	}

	static void Need(List<string> args, int count, string usage)
	{
		if (args.Count < count)
		{
			throw new CommandError("usage: " + usage);
		}
	}

	static float ParseFloat(string s)
	{
		float value;
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			throw new CommandError("not a number: " + s);
		}
		return value;
	}
	#endregion
}

/// <summary>
/// A command the host cannot carry out as typed (unknown object, member or usage): printed as one line.
/// </summary>
public class CommandError : Exception
{
	public CommandError(string message) : base(message)
	{
	}
}
