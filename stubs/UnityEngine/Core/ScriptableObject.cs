// Stand-in for the Unity engine (UnityEngine): ScriptableObject (a data asset made in code).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Wake(so);
			return so;
		}

		// Like Unity: Awake then OnEnable when the instance is made.
		internal static void Wake(ScriptableObject so)
		{
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				System.Reflection.MethodInfo m = so.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m is null)
				{
					continue;
				}
				try
				{
					m.Invoke(so, null);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					EngineHost.ReportException(e.InnerException ?? e);
				}
			}
		}
	}
}
