// Stand-in for the Unity engine (UnityEngine): Instantiate's copy, done the way Unity's serializer copies an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A new root object (no parent), at the original's world placement or at the given one.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = original as GameObject;
			if (original is Component comp)
			{
				srcRoot = comp.gameObject;
			}
			if (srcRoot is null)
			{
				return CloneAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copyRoot = CopyTree(srcRoot.transform, null, map, sources);
			copyRoot.name = srcRoot.name + "(Clone)";
			foreach (Component src in sources)
			{
				CopyFields(src, map[src], map, 0);
			}
			Transform t = copyRoot.transform;
			Transform s = srcRoot.transform;
			Transform.version++;
			t.localPos = s.position;
			t.localRot = s.rotation;
			if (place)
			{
				t.position = position;
				t.rotation = rotation;
			}
			Transform.version++;
			EngineHost.Touch();
			EngineHost.CloneAdded(copyRoot);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform src, Transform parentCopy, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject s = src.gameObject;
			GameObject g = new GameObject(s.name);
			g.activeFlag = s.activeFlag;
			g.tag = s.tag;
			g.layer = s.layer;
			map[s] = g;
			if (src is RectTransform srcRect)
			{
				RectTransform rt = g.MakeRect();
				rt.rectSize = srcRect.rectSize;
			}
			Transform t = g.transform;
			t.localPos = src.localPos;
			t.localRot = src.localRot;
			t.localScl = src.localScl;
			if (!(parentCopy is null))
			{
				t.parentTransform = parentCopy;
				parentCopy.children.Add(t);
			}
			map[src] = t;
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.AttachComponent(n);
				if (c is Behaviour b)
				{
					((Behaviour)n).enabledFlag = b.enabledFlag;
				}
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in src.children)
			{
				CopyTree(child, t, map, sources);
			}
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object copy;
			if (original is ScriptableObject)
			{
				copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
			}
			else
			{
				// Other assets get a shallow memberwise copy here, so their reference fields stay
				// shared with the original, where Unity's Instantiate makes an independent copy of
				// the asset.
				MethodInfo mw = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
				copy = (Object)mw.Invoke(original, null);
			}
			copy.destroyed = false;
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject so)
			{
				ScriptableObject.Wake(so);
			}
			return copy;
		}

		// Copies the serialized fields of src onto dst (a fresh instance whose field initializers have run).
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); !(t is null) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || f.IsInitOnly)
					{
						continue;
					}
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
					{
						continue;
					}
					object value;
					if (TryCopy(f.GetValue(src), f.FieldType, map, engineType, depth, out value))
					{
						f.SetValue(dst, value);
					}
				}
			}
		}

		static bool IsBcl(Type type)
		{
			string a = type.Assembly.GetName().Name;
			return a == "System.Private.CoreLib" || a == "mscorlib" || a == "netstandard" || a.StartsWith("System.");
		}

		static bool TryCopy(object value, Type type, Dictionary<object, object> map, bool engine, int depth, out object result)
		{
			result = null;
			if (depth > 10 || typeof(Delegate).IsAssignableFrom(type) || type == typeof(object) || type.IsPointer)
			{
				return false;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				result = !(value is null) && map.TryGetValue(value, out mapped) ? mapped : value;
				return true;
			}
			if (type == typeof(string))
			{
				result = value is null && !engine ? "" : value;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
			{
				result = value;
				return true;
			}
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				if (type.GetArrayRank() != 1 || typeof(Delegate).IsAssignableFrom(et))
				{
					return false;
				}
				Array a = value as Array;
				if (a is null)
				{
					result = engine ? null : Array.CreateInstance(et, 0);
					return true;
				}
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object item;
					if (!TryCopy(a.GetValue(i), et, map, engine, depth + 1, out item))
					{
						return false;
					}
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				if (typeof(Delegate).IsAssignableFrom(et))
				{
					return false;
				}
				IList list = value as IList;
				IList copy = (IList)Activator.CreateInstance(type);
				if (list is null)
				{
					result = engine ? null : copy;
					return true;
				}
				foreach (object v in list)
				{
					object item;
					if (!TryCopy(v, et, map, engine, depth + 1, out item))
					{
						return false;
					}
					copy.Add(item);
				}
				result = copy;
				return true;
			}
			if (type.IsValueType)
			{
				if (type.Assembly == typeof(Object).Assembly)
				{
					result = value;
					return true;
				}
				if (IsBcl(type) || !type.IsDefined(typeof(SerializableAttribute), false))
				{
					return false;
				}
				object boxed = Activator.CreateInstance(type);
				if (!(value is null))
				{
					CopyFields(value, boxed, map, depth + 1);
				}
				result = boxed;
				return true;
			}
			if (type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition || IsBcl(type) || !type.IsDefined(typeof(SerializableAttribute), false))
			{
				return false;
			}
			if (value is null && engine)
			{
				return true;
			}
			object instance = NewInstance(type);
			if (instance is null)
			{
				return false;
			}
			if (!(value is null))
			{
				CopyFields(value, instance, map, depth + 1);
			}
			result = instance;
			return true;
		}

		static object NewInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor is null)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
			return ctor.Invoke(null);
		}
	}
}
