using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers for the scene builders: named objects, and inspector fields filled by reflection.
/// </summary>
static class Build
{
	/// <summary>
	/// A plain object under parent (local position zero), with a tag when one is given.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		Place(go, parent, tag);
		return go;
	}

	/// <summary>
	/// A UI object: it has a RectTransform of the given size.
	/// </summary>
	public static GameObject Ui(string name, Transform parent = null, float width = 100f, float height = 100f)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		Place(go, parent, null);
		RectTransform rect = go.GetComponent<RectTransform>();
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		return go;
	}

	/// <summary>
	/// A UI object with a component of type T (a Button or a Toggle also gets its Image), returning the component.
	/// </summary>
	public static T Ui<T>(string name, Transform parent, float width = 100f, float height = 100f) where T : Component
	{
		GameObject go = Ui(name, parent, width, height);
		return (T)AddUi(go, typeof(T));
	}

	static void Place(GameObject go, Transform parent, string tag)
	{
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		if (tag != null)
		{
			go.tag = tag;
		}
	}

	static Component AddUi(GameObject go, Type type)
	{
		if (type == typeof(RectTransform) || type == typeof(Transform))
		{
			return go.transform;
		}
		if (type == typeof(Button) || type == typeof(Toggle) || type == typeof(InputField))
		{
			go.AddComponent<Image>();
		}
		return go.AddComponent(type);
	}

	/// <summary>
	/// A named placeholder of an asset type (Sprite, AudioClip, Material...): no picture, no sound.
	/// </summary>
	public static T Blank<T>(string name) where T : UnityEngine.Object
	{
		return (T)Blank(typeof(T), name);
	}

	static UnityEngine.Object Blank(Type type, string name)
	{
		UnityEngine.Object blank;
		if (typeof(ScriptableObject).IsAssignableFrom(type))
		{
			blank = ScriptableObject.CreateInstance(type);
		}
		else
		{
			try
			{
				blank = (UnityEngine.Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return null;
			}
		}
		blank.name = name;
		return blank;
	}

	static bool IsSerialized(FieldInfo field)
	{
		if (field.IsStatic || field.IsInitOnly || field.IsLiteral)
		{
			return false;
		}
		if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(HideInInspector), false))
		{
			return false;
		}
		return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
	}

	static bool IsPanelClass(Type type)
	{
		return type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
			&& type != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
	}

	static FieldInfo[] Fields(Type type)
	{
		return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	/// <summary>
	/// Sets every serialized field still null that one of the given objects fits (references between components).
	/// </summary>
	public static void Link(object target, params object[] candidates)
	{
		foreach (FieldInfo field in Fields(target.GetType()))
		{
			if (!IsSerialized(field) || !IsNull(field.GetValue(target)))
			{
				continue;
			}
			foreach (object candidate in candidates)
			{
				if (!IsNull(candidate) && field.FieldType.IsAssignableFrom(candidate.GetType()))
				{
					field.SetValue(target, candidate);
					break;
				}
			}
		}
	}

	static bool IsNull(object value)
	{
		if (value is UnityEngine.Object unityObject)
		{
			return unityObject == null;
		}
		return value == null;
	}

	/// <summary>
	/// Fills the serialized fields of target that are still null: a component -> a child of holder named after the
	/// field with that component; a GameObject -> a child named after the field; a sprite or a clip -> a blank named
	/// after the field; a [Serializable] class (a panel) -> a new instance whose thisPanel (or parent) is a child named
	/// after the field and whose own fields are filled under it. Arrays, lists, values and other assets are left alone.
	/// </summary>
	public static void Fill(object target, Transform holder)
	{
		foreach (FieldInfo field in Fields(target.GetType()))
		{
			if (!IsSerialized(field) || !IsNull(field.GetValue(target)))
			{
				continue;
			}
			Type type = field.FieldType;
			if (type == typeof(GameObject))
			{
				field.SetValue(target, Child(field.Name, holder));
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				field.SetValue(target, AddUi(Child(field.Name, holder), type));
			}
			else if (type == typeof(Sprite) || type == typeof(AudioClip))
			{
				field.SetValue(target, Blank(type, field.Name));
			}
			else if (IsPanelClass(type))
			{
				field.SetValue(target, Panel(type, field.Name, holder));
			}
		}
	}

	/// <summary>
	/// A new panel instance: its root object (thisPanel, or parent) is named name, and its fields are filled under it;
	/// a panel's thisCanvasGroup and thisRect sit on that root itself.
	/// </summary>
	public static object Panel(Type type, string name, Transform holder)
	{
		object panel = Activator.CreateInstance(type);
		FieldInfo root = type.GetField("thisPanel") ?? type.GetField("parent");
		GameObject rootGo = Child(name, holder);
		if (root != null && root.FieldType == typeof(GameObject))
		{
			root.SetValue(panel, rootGo);
		}
		foreach (string own in new string[] { "thisCanvasGroup", "thisRect" })
		{
			FieldInfo field = type.GetField(own);
			if (field != null && typeof(Component).IsAssignableFrom(field.FieldType))
			{
				field.SetValue(panel, AddUi(rootGo, field.FieldType));
			}
		}
		Fill(panel, rootGo.transform);
		return panel;
	}

	static GameObject Child(string name, Transform holder)
	{
		if (holder is RectTransform)
		{
			return Ui(name, holder);
		}
		return Obj(name, holder);
	}
}
