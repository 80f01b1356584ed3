// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (null rule, Instantiate, Destroy).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool destroyed;
		[NonSerialized]
		string objectName = "";

		public Object()
		{
		}

		public virtual string name
		{
			// The stored name is still returned after the object is destroyed in this stub, unlike
			// Unity, which throws on reading the name of a destroyed object.
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other is null)
			{
				return destroyed;
			}
			if (other is Object o)
			{
				return this == o;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		// Instantiate: a copy made the way Unity's serializer copies (see Cloner).

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, true, position, rotation);
		}

		// Destroy: at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component c)
			{
				go = c.gameObject;
			}
			if (IsNull(go))
			{
				return;
			}
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineHost.FindObjects(typeof(T)))
			{
				return (T)o;
			}
			return null;
		}
	}
}
