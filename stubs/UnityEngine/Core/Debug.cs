// Stand-in for the Unity engine (UnityEngine): Debug, printing to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message)
		{
			return message is null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + Text(message));
		}

		// Pauses the editor in Unity; a player build goes on, so this only notes it.
		public static void Break()
		{
			Console.WriteLine("Debug.Break");
		}
	}
}
