// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized]
		internal bool activeFlag = true;
		[NonSerialized]
		internal bool assetFlag;
		[NonSerialized]
		internal bool keptOnLoad;
		[NonSerialized]
		Transform transformComponent;
		string tagName = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transformComponent = new Transform();
			AttachComponent(transformComponent);
			EngineHost.RegisterObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagName; }
			// Any string is taken as a tag in this stub, and null becomes Untagged, unlike Unity,
			// which throws for a tag that is not defined in the Tag Manager.
			set { tagName = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any number is kept as the layer in this stub, unlike Unity, which logs an error for a
		/// layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Refresh();
				return cachedActive;
			}
		}

		// Cached hierarchy facts, recomputed after any change of activity, parenting or destruction.
		[NonSerialized]
		int cachedVersion = -1;
		[NonSerialized]
		bool cachedActive;
		[NonSerialized]
		bool cachedAsset;

		void Refresh()
		{
			if (cachedVersion == EngineHost.hierarchyVersion)
			{
				return;
			}
			Transform p = transformComponent.parentTransform;
			if (p is null)
			{
				cachedActive = !destroyed && activeFlag;
				cachedAsset = assetFlag;
			}
			else
			{
				GameObject up = p.gameObject;
				up.Refresh();
				cachedActive = !destroyed && activeFlag && up.cachedActive;
				cachedAsset = assetFlag || up.cachedAsset;
			}
			cachedVersion = EngineHost.hierarchyVersion;
		}

		// An asset (prefab) hierarchy: no messages, not found, no physics, no visibility.
		internal bool IsAsset
		{
			get
			{
				Refresh();
				return cachedAsset;
			}
		}

		// Live: active in the hierarchy of a scene (not an asset, not destroyed).
		internal bool IsLive
		{
			get
			{
				Refresh();
				return cachedActive && !cachedAsset;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed)
			{
				return;
			}
			EngineHost.ChangeHierarchy(this, () => activeFlag = value);
		}

		public bool CompareTag(string tag)
		{
			return tagName == tag;
		}

		internal void AttachComponent(Component c)
		{
			c.owner = this;
			components.Add(c);
			EngineHost.RegisterComponent(c);
		}

		// Swaps the plain Transform for a RectTransform that takes its place in the hierarchy.
		internal RectTransform MakeRect()
		{
			RectTransform rt = new RectTransform();
			rt.TakeOver(transformComponent);
			components[components.IndexOf(transformComponent)] = rt;
			transformComponent = rt;
			rt.owner = this;
			EngineHost.RegisterComponent(rt);
			return rt;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
			{
				if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
				{
					MakeRect();
				}
				return transformComponent;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(transformComponent, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.components)
			{
				if (c is T x)
				{
					found.Add(x);
				}
			}
			foreach (Transform child in t.children.ToArray())
			{
				CollectInChildren(child, includeInactive, found);
			}
		}

		/// <summary>
		/// Inactive GameObjects are searched too in this stub, unlike Unity, whose
		/// GetComponentInParent without arguments passes over inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			Transform t = transformComponent;
			while (!(t is null))
			{
				T c = t.gameObject.GetComponent<T>();
				if (!(c is null))
				{
					return c;
				}
				t = t.parentTransform;
			}
			return default(T);
		}

		// Static lookups: active scene objects only.

		public static GameObject Find(string name)
		{
			if (name is null)
			{
				return null;
			}
			if (name.Contains("/"))
			{
				bool fromRoot = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in EngineHost.LiveObjects())
				{
					Transform t = go.transform;
					if (fromRoot && !(t.parentTransform is null))
					{
						continue;
					}
					if (t.name != parts[parts.Length - 1])
					{
						continue;
					}
					bool match = true;
					Transform up = t;
					for (int i = parts.Length - 2; i >= 0; i--)
					{
						up = up.parentTransform;
						if (up is null || up.name != parts[i])
						{
							match = false;
							break;
						}
					}
					if (match && fromRoot && !(up.parentTransform is null))
					{
						match = false;
					}
					if (match)
					{
						return go;
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
		/// it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.tagName == tag)
				{
					return go;
				}
			}
			return null;
		}
	}
}
