// Stand-in for the Unity engine (UnityEngine): Application (an Android player unless the host says otherwise), RuntimePlatform and Screen.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return EngineHost.Platform; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return true; }
		}

		public static string identifier
		{
			get { return EngineHost.ApplicationIdentifier; }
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
			EngineHost.Broadcast("OnApplicationQuit", null);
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
