// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, typed values kept in memory and saved to a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, object> values;

		internal static string FilePath
		{
			get { return Path.Combine(EngineHost.PersistentDataPath, FileName); }
		}

		// Loaded lazily from the file on first use.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values is null)
				{
					values = new Dictionary<string, object>();
					Load();
				}
				return values;
			}
		}

		// The saved values in key order (for the host's `prefs` command).
		internal static SortedDictionary<string, object> Snapshot()
		{
			return new SortedDictionary<string, object>(Values, StringComparer.Ordinal);
		}

		internal static void Drop()
		{
			values = null;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		// One line a value: type, tab, key, tab, value (tabs, newlines and backslashes escaped).
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Snapshot())
			{
				string type;
				string text;
				if (p.Value is int i)
				{
					type = "int";
					text = i.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					type = "string";
					text = (string)p.Value;
				}
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			// This stub writes PlayerPrefs to a text file under persistentDataPath, unlike Unity,
			// which keeps them in a place that depends on the platform, such as the registry on
			// Windows.
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static void Load()
		{
			List<KeyValuePair<string, object>> saved = ReadFile();
			if (saved is null)
			{
				return;
			}
			foreach (KeyValuePair<string, object> p in saved)
			{
				values[p.Key] = p.Value;
			}
		}

		// The values in the file, in file order (int or string); null when nothing is saved yet.
		internal static List<KeyValuePair<string, object>> ReadFile()
		{
			string path = FilePath;
			if (!File.Exists(path))
			{
				return null;
			}
			List<KeyValuePair<string, object>> saved = new List<KeyValuePair<string, object>>();
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "int")
				{
					saved.Add(new KeyValuePair<string, object>(key, int.Parse(text, CultureInfo.InvariantCulture)));
				}
				else
				{
					saved.Add(new KeyValuePair<string, object>(key, text));
				}
			}
			return saved;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
