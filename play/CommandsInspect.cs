// The start's host: the commands that look at the game or act for the inspector and the server (show, get, call, prefs, server).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Sfs2X;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Host
{
	#region show
	/// <summary>
	/// Prints what the screen shows, one line per active panel, button, toggle, slider, input field, image (with its sprite),
	/// UI text and world label (TextMeshPro), by hierarchy path.
	/// </summary>
	public void Show()
	{
		// Prints a header line first (scene name and game time with two decimals), then a pending
		// pop-up, then one or more lines per visible object.
		Say("scene " + SceneManager.GetActiveScene().name + "  time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		if (NativePopUps.Pending)
		{
			Say("popup " + NativePopUps.Describe());
		}
		// SceneObjects also returns inactive objects; the activeInHierarchy check skips every
		// object that is inactive itself or sits under an inactive parent.
		foreach (GameObject go in SceneObjects())
		{
			if (go.activeInHierarchy)
			{
				ShowObject(go);
			}
		}
	}

	static void ShowObject(GameObject go)
	{
		string path = PathOf(go);
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		bool isControl = go.GetComponent<Selectable>() != null;
		// The alpha note appears only for an enabled CanvasGroup that is visibly faded. For
		// example, alpha 0.5 adds " alpha=0.5", while 0.9995 adds nothing. The note is appended to
		// panel and button lines and to toggle lines.
		string fade = group != null && group.enabled && group.alpha < 0.999f ? " alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture) : "";
		// An object that is not a Selectable counts as a panel when it has a CanvasGroup or
		// Canvas, or when its name ends in "_Gui". One object can still print several lines, such
		// as a panel line followed by its text line.
		if (!isControl && (group != null || go.GetComponent<Canvas>() != null || go.name.EndsWith("_Gui", StringComparison.Ordinal)))
		{
			Say("panel " + path + fade + (group != null && group.enabled && !group.interactable ? " (not interactable)" : ""));
		}
		Image image = go.GetComponent<Image>();
		// The sprite name is kept only when the Image is enabled and its sprite has a name. It is
		// used both as a suffix on a button line and for a stand-alone image line.
		string sprite = image != null && image.enabled && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name) ? image.sprite.name : null;
		// Set when any control line was printed, so that a control's sprite is not printed again
		// below as a separate image line.
		bool control = false;
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			control = true;
			string why = Blocked(button);
			Say("button " + path + fade + (why != null ? " (" + why + ")" : "") + (sprite != null ? " sprite=" + sprite : ""));
		}
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null)
		{
			control = true;
			string why = Blocked(toggle);
			Say("toggle " + path + " " + (toggle.isOn ? "on" : "off") + fade + (why != null ? " (" + why + ")" : ""));
		}
		Slider slider = go.GetComponent<Slider>();
		if (slider != null)
		{
			control = true;
			Say("slider " + path + " " + Format(slider.value) + " (" + Format(slider.minValue) + ".." + Format(slider.maxValue) + ")");
		}
		InputField field = go.GetComponent<InputField>();
		if (field != null)
		{
			control = true;
			string why = Blocked(field);
			Say("input " + path + " " + Quote(field.text ?? string.Empty) + (why != null ? " (" + why + ")" : ""));
		}
		if (sprite != null && !control)
		{
			Say("image " + path + " sprite=" + sprite);
		}
		// UI Text and TextMeshProUGUI both print as "text", while TextMeshPro prints as "label".
		// Disabled or empty text prints nothing.
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
		{
			Say("text " + path + " " + Quote(text.text));
		}
		TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
		if (tmp != null && tmp.enabled && !string.IsNullOrEmpty(tmp.text))
		{
			Say("text " + path + " " + Quote(tmp.text));
		}
		TextMeshPro label = go.GetComponent<TextMeshPro>();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
		{
			Say("label " + path + " " + Quote(label.text));
		}
	}
	#endregion

	#region get
	/// <summary>
	/// Prints COMPONENT.MEMBER[.MEMBER...] of NAME (members may be indexed: list[2], dict[key]).
	/// </summary>
	public void Get(string name, string spec)
	{
		// Find throws a CommandError when the name matches nothing or is ambiguous, and Do prints
		// that as one line.
		GameObject go = Find(name);
		List<string> parts = SplitMembers(spec);
		object value = ComponentOf(go, parts[0]);
		string shown = PathOf(go) + " " + parts[0];
		for (int i = 1; i < parts.Count; i++)
		{
			value = Member(value, parts[i]);
			// Rebuilds the spec for display: index parts attach without a dot. For example, parts
			// "Inv", "items", "[2]", "name" print as "Inv.items[2].name".
			shown += (parts[i].StartsWith("[") ? "" : ".") + parts[i];
		}
		Say(shown + " = " + Format(value));
	}

	/// <summary>
	/// Returns the value at COMPONENT.MEMBER... on NAME (for tests).
	/// </summary>
	public object Value(string name, string spec)
	{
		// The same walk as Get, but the raw value is returned instead of printed.
		List<string> parts = SplitMembers(spec);
		object value = ComponentOf(Find(name), parts[0]);
		for (int i = 1; i < parts.Count; i++)
		{
			value = Member(value, parts[i]);
		}
		return value;
	}

	/// <summary>
	/// Splits a member spec at top-level dots and brackets. For example, "Inv.items[2].name" gives
	/// "Inv", "items", "[2]", "name". Because dots only split at depth 0, "d[a.b]" keeps "[a.b]" as
	/// one part.
	/// </summary>
	static List<string> SplitMembers(string spec)
	{
		List<string> parts = new List<string>();
		StringBuilder current = new StringBuilder();
		int depth = 0;
		foreach (char c in spec)
		{
			if (c == '[')
			{
				// Text collected before a '[' is closed off first, so each index becomes a part of
				// its own.
				if (depth == 0 && current.Length > 0)
				{
					parts.Add(current.ToString());
					current.Clear();
				}
				depth++;
				current.Append(c);
			}
			else if (c == ']')
			{
				depth--;
				current.Append(c);
				if (depth == 0)
				{
					parts.Add(current.ToString());
					current.Clear();
				}
			}
			else if (c == '.' && depth == 0)
			{
				if (current.Length > 0)
				{
					parts.Add(current.ToString());
					current.Clear();
				}
			}
			else
			{
				current.Append(c);
			}
		}
		if (current.Length > 0)
		{
			parts.Add(current.ToString());
		}
		// An empty spec, or one made only of dots, yields no parts. Throwing here lets callers
		// read parts[0] without a check.
		if (parts.Count == 0)
		{
			throw new CommandError("no component named");
		}
		return parts;
	}

	/// <summary>
	/// The component of `go` whose type (or a base type) is named `typeName`; "GameObject" is the object itself.
	/// </summary>
	public static object ComponentOf(GameObject go, string typeName)
	{
		if (typeName == "GameObject" || typeName == "gameObject")
		{
			return go;
		}
		Component[] components = go.GetComponents<Component>();
		// The first pass compares names case-sensitively and the second ignores case. Within each
		// pass an exact type name wins over a base type name, and null component entries are
		// skipped.
		foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
		{
			foreach (Component c in components)
			{
				if (c != null && string.Equals(c.GetType().Name, typeName, comparison))
				{
					return c;
				}
			}
			foreach (Component c in components)
			{
				for (Type t = c == null ? null : c.GetType().BaseType; t != null; t = t.BaseType)
				{
					if (string.Equals(t.Name, typeName, comparison))
					{
						return c;
					}
				}
			}
		}
		// On failure the message lists the component types the object does have, so the caller can
		// see the names to choose from.
		List<string> names = new List<string>();
		foreach (Component c in components)
		{
			if (c != null)
			{
				names.Add(c.GetType().Name);
			}
		}
		throw new CommandError(PathOf(go) + " has no " + typeName + " (it has " + string.Join(", ", names) + ")");
	}

	const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

	static object Member(object target, string name)
	{
		if (target == null)
		{
			throw new CommandError("cannot read " + name + " of null");
		}
		if (name.StartsWith("[") && name.EndsWith("]"))
		{
			return Index(target, name.Substring(1, name.Length - 2));
		}
		// Walks the type chain one level at a time with DeclaredOnly, so private members of base
		// classes are found too. The most derived match wins, a property is checked before a field
		// at each level, and indexers are skipped.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			PropertyInfo p = type.GetProperty(name, AnyMember | BindingFlags.DeclaredOnly);
			if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead)
			{
				return p.GetValue(target);
			}
			FieldInfo f = type.GetField(name, AnyMember | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f.GetValue(target);
			}
		}
		// Reaches a Count that the reflection walk did not find, such as one implemented
		// explicitly on a non-generic ICollection.
		if (name == "Count" || name == "Length")
		{
			if (target is ICollection collection)
			{
				return collection.Count;
			}
		}
		throw new CommandError(target.GetType().Name + " has no field or property " + name);
	}

	static object Index(object target, string key)
	{
		// Surrounding spaces and quotes are dropped, so ["gold"] and [gold] look up the same key.
		key = key.Trim().Trim('"');
		if (target is IDictionary dictionary)
		{
			Type keyType = typeof(object);
			// Finds the key type of a generic IDictionary so the text key can be converted. For
			// example, with Dictionary<int,string>, "[3]" looks up the int 3; without a generic
			// interface the key stays a string.
			foreach (Type i in target.GetType().GetInterfaces())
			{
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>))
				{
					keyType = i.GetGenericArguments()[0];
				}
			}
			object k = keyType == typeof(object) ? key : ConvertText(key, keyType);
			if (!dictionary.Contains(k))
			{
				throw new CommandError("no key " + key);
			}
			return dictionary[k];
		}
		if (target is IList list)
		{
			// A bad number or an out-of-range index raises an ordinary exception, not a
			// CommandError, so Do reports it as an exception.
			return list[int.Parse(key, CultureInfo.InvariantCulture)];
		}
		if (target is Transform t)
		{
			return t.GetChild(int.Parse(key, CultureInfo.InvariantCulture));
		}
		throw new CommandError(target.GetType().Name + " cannot be indexed");
	}

	#endregion

	#region call
	/// <summary>
	/// call NAME COMPONENT METHOD [ARGS]: calls a public method as a button wired in the inspector would; prints a non-void result.
	/// </summary>
	void Call(List<string> args)
	{
		GameObject go = Find(args[0]);
		object component = ComponentOf(go, args[1]);
		string methodName = args[2];
		// && binds tighter than ||, so every InAppManager call is refused. A Ui_Manager call is
		// refused only when the method name or an argument starts with "Unlock", in any case,
		// because the range starts at the method name.
		if (component is InAppManager || component is Ui_Manager && args.GetRange(2, args.Count - 2).Exists(a => a.StartsWith("Unlock", StringComparison.OrdinalIgnoreCase)))
		{
			Say("call: " + component.GetType().Name + "." + methodName + " grants what a product gives; that comes only through a purchase");
			return;
		}
		List<string> values = args.GetRange(3, args.Count - 3);
		List<MethodInfo> candidates = new List<MethodInfo>();
		// Candidates come from the case-sensitive pass when it finds any, otherwise from the
		// case-insensitive pass. Generic method definitions are left out because they cannot be
		// invoked without type arguments.
		foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
		{
			foreach (MethodInfo m in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				if (string.Equals(m.Name, methodName, comparison) && !m.IsGenericMethodDefinition)
				{
					candidates.Add(m);
				}
			}
			if (candidates.Count > 0)
			{
				break;
			}
		}
		if (candidates.Count == 0)
		{
			Say("call: " + component.GetType().Name + " has no public method " + methodName);
			return;
		}
		Exception lastProblem = null;
		// Overloads are tried in reflection order and the first whose arguments all convert is
		// called. Missing trailing arguments take their defaults. For example, Foo(int a, int b =
		// 5) called with "3" runs Foo(3, 5).
		foreach (MethodInfo m in candidates)
		{
			ParameterInfo[] parameters = m.GetParameters();
			if (values.Count > parameters.Length)
			{
				continue;
			}
			object[] converted = new object[parameters.Length];
			bool fits = true;
			for (int i = 0; i < parameters.Length && fits; i++)
			{
				if (i < values.Count)
				{
					try
					{
						converted[i] = ConvertArgument(values[i], parameters[i].ParameterType);
					}
					catch (Exception e)
					{
						// ConvertArgument can also throw the CommandError from Find. That
						// exception is caught here as well, so an unknown object name only rules
						// out this overload, and its message is kept for the final report.
						lastProblem = e;
						fits = false;
					}
				}
				else if (parameters[i].HasDefaultValue)
				{
					converted[i] = parameters[i].DefaultValue;
				}
				else
				{
					fits = false;
				}
			}
			if (!fits)
			{
				continue;
			}
			object result;
			try
			{
				// Static methods are invoked without a target.
				result = m.Invoke(m.IsStatic ? null : component, converted);
			}
			catch (TargetInvocationException e)
			{
				Say("called " + PathOf(go) + " " + component.GetType().Name + "." + m.Name + ", which threw:");
				Report(e.InnerException ?? e);
				return;
			}
			if (m.ReturnType == typeof(void))
			{
				Say("called " + PathOf(go) + " " + component.GetType().Name + "." + m.Name);
			}
			else
			{
				Say("called " + PathOf(go) + " " + component.GetType().Name + "." + m.Name + " = " + Format(result));
			}
			return;
		}
		// When no overload fits, every candidate signature is listed, such as "Foo(Int32 a, Int32
		// b)", followed by the last conversion problem.
		List<string> signatures = new List<string>();
		foreach (MethodInfo m in candidates)
		{
			List<string> ps = new List<string>();
			foreach (ParameterInfo p in m.GetParameters())
			{
				ps.Add(p.ParameterType.Name + " " + p.Name);
			}
			signatures.Add(m.Name + "(" + string.Join(", ", ps) + ")");
		}
		Say("call: the arguments fit no " + string.Join(" / ", signatures) + (lastProblem != null ? " (" + lastProblem.Message + ")" : ""));
	}

	object ConvertArgument(string text, Type type)
	{
		if (typeof(GameObject) == type)
		{
			// A GameObject argument is an object name resolved by Find, and the literal text
			// "null" passes null.
			return text == "null" ? null : Find(text);
		}
		// A Component argument names an object, and the first of its components assignable to the
		// parameter type is passed.
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (text == "null")
			{
				return null;
			}
			GameObject go = Find(text);
			foreach (Component c in go.GetComponents<Component>())
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			throw new ArgumentException(PathOf(go) + " has no " + type.Name);
		}
		return ConvertText(text, type);
	}

	/// <summary>
	/// Text to a value of `type`: numbers, bools (true/false/on/off), enums, strings, Vector2/3 ("x,y[,z]"), null.
	/// </summary>
	public static object ConvertText(string text, Type type)
	{
		// String and object parameters take the text exactly as typed, so "null" stays the string
		// "null" there.
		if (type == typeof(string) || type == typeof(object))
		{
			return text;
		}
		// "null" means null only for reference types; value types fall through to their own
		// parsing.
		if (text == "null" && !type.IsValueType)
		{
			return null;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		if (type == typeof(bool))
		{
			string s = text.ToLowerInvariant();
			// Besides on/1/yes and off/0/no, any text bool.Parse accepts works, such as "True".
			// Other text throws and rules out the overload.
			if (s == "on" || s == "1" || s == "yes")
			{
				return true;
			}
			if (s == "off" || s == "0" || s == "no")
			{
				return false;
			}
			return bool.Parse(text);
		}
		if (type == typeof(Vector2) || type == typeof(Vector3))
		{
			// Parentheses are stripped and the text is split on ',' or ';'. Missing components
			// stay 0 and components past the third are ignored. For example, "(1,2)" as a Vector3
			// gives (1, 2, 0).
			string[] numbers = text.Trim('(', ')').Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			float[] v = new float[3];
			for (int i = 0; i < numbers.Length && i < 3; i++)
			{
				v[i] = ParseFloat(numbers[i].Trim());
			}
			if (type == typeof(Vector2))
			{
				return new Vector2(v[0], v[1]);
			}
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			// Other primitives and decimal are parsed with invariant culture, so "2.5" is always
			// two and a half.
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		throw new ArgumentException("cannot make a " + type.Name + " from " + Quote(text));
	}
	#endregion

	#region prefs
	/// <summary>
	/// Prints the saved PlayerPrefs, read from the file PlayerPrefs.Save() writes, then any value held in memory that is not saved yet.
	/// </summary>
	public void Prefs()
	{
		string path = EngineHost.PrefsFile;
		Dictionary<string, string> saved = new Dictionary<string, string>();
		// A null list means no saved file exists. Each saved value's text is recorded for the
		// comparison with memory below.
		IReadOnlyList<KeyValuePair<string, object>> file = EngineHost.SavedPrefs;
		if (file is null)
		{
			Say("prefs: nothing saved yet (" + path + ")");
		}
		else
		{
			Say("prefs: " + file.Count + " saved in " + path);
			foreach (KeyValuePair<string, object> pair in file)
			{
				string value = System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				saved[pair.Key] = value;
				// A saved value that is not a string is labelled as an int.
				Say("  " + pair.Key + " = " + (pair.Value is string ? Quote(value) + " (string)" : value + " (int)"));
			}
		}
		List<string> unsaved = new List<string>();
		// An in-memory pref is listed as not saved when its key is missing from the file or its
		// text differs from the saved text.
		foreach (KeyValuePair<string, object> pair in EngineHost.Prefs)
		{
			string text = System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			string old;
			if (!saved.TryGetValue(pair.Key, out old) || old != text)
			{
				unsaved.Add("  " + pair.Key + " = " + (pair.Value is string ? Quote(text) : text));
			}
		}
		if (unsaved.Count > 0)
		{
			Say("not saved yet: " + unsaved.Count);
			foreach (string line in unsaved)
			{
				Say(line);
			}
		}
	}

	#endregion

	#region server
	/// <summary>
	/// How many entries of ServerStandIn.Log earlier "server log" commands have printed. ServerLog
	/// prints only the entries after it.
	/// </summary>
	int serverLogShown;

	void Server(List<string> args)
	{
		switch (args[0].ToLowerInvariant())
		{
			case "start":
				if (ServerStandIn.Running)
				{
					Say("server is already running");
					break;
				}
				ServerStandIn.Start("127.0.0.1", 9933);
				Say("server started on 127.0.0.1:9933");
				break;
			case "stop":
				if (!ServerStandIn.Running)
				{
					Say("server is not running");
					break;
				}
				ServerStandIn.Stop();
				Say("server stopped");
				break;
			case "log":
				ServerLog();
				break;
			case "send":
				Need(args, 2, "server send CMD KEY=VALUE...");
				// Tokens after CMD are passed on as KEY=VALUE pairs. The returned number is how
				// many clients the message reached.
				int reached = ServerStandIn.Send(args[1], args.GetRange(2, args.Count - 2));
				Say("server sent " + string.Join(" ", args.GetRange(1, args.Count - 1)) + " (to " + reached + " client" + (reached == 1 ? "" : "s") + ")");
				break;
			case "leave":
				Need(args, 2, "server leave ID");
				// The ID is parsed as a float and truncated toward zero, so "7.9" leaves user 7.
				// Text that is not a number gives a usage-style CommandError.
				int told = ServerStandIn.Leave((int)ParseFloat(args[1]));
				Say("server: user " + args[1] + " left (" + told + " told)");
				break;
			default:
				Say("unknown server command: " + args[0] + " (start, stop, log, send CMD KEY=VALUE..., leave ID)");
				break;
		}
	}

	/// <summary>
	/// Prints the requests the server received since the last `server log`; a kind received more than three times
	/// (the periodic updates) prints its first, a count, and its last.
	/// </summary>
	void ServerLog()
	{
		IReadOnlyList<string> log = ServerStandIn.Log;
		// When the log is shorter than what was already shown, printing starts again from its
		// beginning.
		if (log.Count < serverLogShown)
		{
			serverLogShown = 0;
		}
		int from = serverLogShown;
		Say("server log: " + (log.Count - from) + " new requests (" + log.Count + " in all)");
		Dictionary<string, int> counts = new Dictionary<string, int>();
		Dictionary<string, int> lastAt = new Dictionary<string, int>();
		// First pass: counts the requests of each kind, taken from the first word, and remembers
		// the index of each kind's last request.
		for (int i = from; i < log.Count; i++)
		{
			string kind = FirstWord(log[i]);
			int n;
			counts.TryGetValue(kind, out n);
			counts[kind] = n + 1;
			lastAt[kind] = i;
		}
		HashSet<string> begun = new HashSet<string>();
		for (int i = from; i < log.Count; i++)
		{
			string kind = FirstWord(log[i]);
			// A kind seen three times or fewer prints every line. Otherwise begun.Add succeeds
			// only once, so only the first line prints, and the middle lines are skipped. For
			// example, 10 "update" lines print the first, then "... 8 more update, the last:",
			// then the tenth.
			if (counts[kind] <= 3 || begun.Add(kind))
			{
				Say("  " + log[i]);
			}
			else if (lastAt[kind] == i)
			{
				Say("  ... " + (counts[kind] - 2) + " more " + kind + ", the last:");
				Say("  " + log[i]);
			}
		}
		// Marks everything up to here as shown, so the next call prints only newer requests.
		serverLogShown = log.Count;
	}

	static string FirstWord(string text)
	{
		int space = IndexOfSpace(text);
		// A line with no white space is its own kind.
		return space < 0 ? text : text.Substring(0, space);
	}
	#endregion
}
