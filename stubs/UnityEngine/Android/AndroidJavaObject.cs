// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaObject): the few Java classes the game reaches (Intent, Uri, the Unity activity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject
	{
		private static readonly string[] classes = { "android.content.Intent", "android.net.Uri", "com.unity3d.player.UnityPlayer", "android.app.Activity" };
		private static readonly Dictionary<string, object> statics = new Dictionary<string, object>
		{
			{ "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
			{ "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" },
			{ "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
			{ "android.content.Intent.EXTRA_TITLE", "android.intent.extra.TITLE" },
			{ "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "com.unity3d.player.UnityPlayer.currentActivity", new AndroidJavaObject("android.app.Activity", true) }
		};

		protected readonly string className;

		// State of the Java object: a Uri's text, an Intent's action, type and extras.
		private string uri;
		private string action;
		private string type;
		private readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// Only a no-argument Intent can be built here; Unity's constructor reaches any Java class
		/// and its matching constructor through JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			if (className != "android.content.Intent" || args.Length != 0)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor " + className + "(" + Format(args) + ")");
			}
		}

		protected AndroidJavaObject(string className, bool isClass)
		{
			this.className = className;
			if (!classes.Contains(className))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Result<T>(Invoke(methodName, args));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "android.net.Uri" && methodName == "parse" && args.Length == 1 && args[0] is string)
			{
				AndroidJavaObject parsed = new AndroidJavaObject("android.net.Uri", true);
				parsed.uri = (string)args[0];
				return Result<T>(parsed);
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + methodName + " in " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value;
			if (!statics.TryGetValue(className + "." + fieldName, out value))
			{
				throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
			}
			return Result<T>(value);
		}

		public override string ToString()
		{
			if (className == "android.net.Uri")
			{
				return uri;
			}
			if (className == "android.content.Intent")
			{
				return "Intent { act=" + action + " typ=" + type + (extras.Count > 0 ? " (has extras)" : "") + " }";
			}
			return className;
		}

		/// <summary>
		/// Here only setAction, setType and putExtra on an Intent and startActivity on the activity
		/// are known, and CallStatic knows only Uri.parse; Unity passes any method call on to Java
		/// through JNI.
		/// </summary>
		private object Invoke(string methodName, object[] args)
		{
			if (className == "android.content.Intent")
			{
				if (methodName == "setAction" && args.Length == 1 && args[0] is string)
				{
					action = (string)args[0];
					return this;
				}
				if (methodName == "setType" && args.Length == 1 && args[0] is string)
				{
					type = (string)args[0];
					return this;
				}
				if (methodName == "putExtra" && args.Length == 2 && args[0] is string)
				{
					extras.RemoveAll(e => e.Key == (string)args[0]);
					extras.Add(new KeyValuePair<string, object>((string)args[0], args[1]));
					return this;
				}
			}
			if (className == "android.app.Activity" && methodName == "startActivity" && args.Length == 1)
			{
				AndroidJavaObject intent = args[0] as AndroidJavaObject;
				if (intent == null || intent.className != "android.content.Intent")
				{
					throw new AndroidJavaException("java.lang.IllegalArgumentException: startActivity needs an Intent");
				}
				// The intent is only printed here; on a device startActivity launches the matching
				// app.
				Console.WriteLine("[android] startActivity: action=" + intent.action + " type=" + intent.type);
				foreach (KeyValuePair<string, object> extra in intent.extras)
				{
					Console.WriteLine("[android]   " + extra.Key + "=" + extra.Value);
				}
				return null;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + "(" + Format(args) + ") in " + className);
		}

		private static T Result<T>(object value)
		{
			if (value == null)
			{
				return default(T);
			}
			if (!(value is T))
			{
				throw new AndroidJavaException("java.lang.ClassCastException: " + value.GetType().Name + " is not " + typeof(T).Name);
			}
			return (T)value;
		}

		private static string Format(object[] args)
		{
			return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}
}
