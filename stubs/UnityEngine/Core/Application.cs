// Stand-in for the Unity engine (UnityEngine): Application (an Android player unless the host says otherwise), RuntimePlatform and Screen.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return EngineHost.Platform; }
		}

		// The player's bundle id (Unity's default for a new project).
		public static string identifier
		{
			get { return "com.DefaultCompany.Game"; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = EngineHost.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		// The player quits: scripts hear OnApplicationQuit, prefs are saved, the host loop ends.
		public static void Quit()
		{
			EngineHost.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}
	}
}
