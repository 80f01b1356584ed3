// Stand-in for the Unity engine (UnityEngine): Input (keys pressed by the host, down for one frame) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		internal static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}

		internal static void Clear()
		{
			pressed.Clear();
			down.Clear();
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		F = 102,
		L = 108,
		M = 109,
		O = 111
	}
}
