// Stand-in for the Unity engine (UnityEngine): the player loop, object registry, messages and scene loading that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static long nextSerial;
		static bool loading;
		static string pendingScene;
		static string persistentPath;

		internal static string activeScene = "";

		// Bumped by every change of activity, parenting, prefab marking or destruction (GameObject caches depend on it).
		internal static int hierarchyVersion;
		static int componentsVersion;
		static int snapshotVersion = -1;
		static Component[] snapshot;
		static readonly Dictionary<string, MonoBehaviour[]> receivers = new Dictionary<string, MonoBehaviour[]>();

		internal static GameObject[] Roots()
		{
			return objects.FindAll(go => go != null && !go.IsAsset && go.transform.parent == null).ToArray();
		}

		internal static void Touch()
		{
			hierarchyVersion++;
		}

		// All components in creation order, as an array that stays valid while the set does not change.
		static Component[] Snapshot()
		{
			if (snapshotVersion != componentsVersion)
			{
				snapshot = components.ToArray();
				receivers.Clear();
				snapshotVersion = componentsVersion;
			}
			return snapshot;
		}

		// The scripts whose type has the given message, in creation order.
		static MonoBehaviour[] Receivers(string message)
		{
			Component[] all = Snapshot();
			MonoBehaviour[] list;
			if (!receivers.TryGetValue(message, out list))
			{
				List<MonoBehaviour> found = new List<MonoBehaviour>();
				foreach (Component c in all)
				{
					if (c is MonoBehaviour mb && !(MessageCache.Find(mb.GetType(), message) is null))
					{
						found.Add(mb);
					}
				}
				list = found.ToArray();
				receivers[message] = list;
			}
			return list;
		}

		// What Application.platform returns: the device the player runs on.
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

		// Set by Application.Quit().
		public static bool QuitRequested { get; set; }

		// Every exception thrown by a script message, coroutine or Invoke (Unity logs them and goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static string PersistentDataPath
		{
			get
			{
				if (persistentPath is null)
				{
					string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					persistentPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "./persistent" : env);
				}
				return persistentPath;
			}
			set { persistentPath = value is null ? null : Path.GetFullPath(value); }
		}

		// Scenes

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform is null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			destroyQueue.RemoveAll(p => p.Key.destroyed);
			activeScene = name;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			WakeAll();
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		public static void MakePrefab(GameObject root)
		{
			root.assetFlag = true;
			Touch();
		}

		// The PlayerPrefs values now held, by key (for the host's `prefs` command and tests).
		public static IReadOnlyDictionary<string, object> Prefs
		{
			get { return PlayerPrefs.Snapshot(); }
		}

		// The file PlayerPrefs.Save() writes.
		public static string PrefsFile
		{
			get { return PlayerPrefs.FilePath; }
		}

		// The PlayerPrefs values saved in that file, in file order, read as the next start reads them; null when nothing is saved yet.
		public static IReadOnlyList<KeyValuePair<string, object>> SavedPrefs
		{
			get { return PlayerPrefs.ReadFile(); }
		}

		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		public static void Reset()
		{
			// The live objects hear OnDisable and OnDestroy, as when the app closes (handlers leave static events).
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.IsAsset)
				{
					foreach (Component c in go.components.ToArray())
					{
						Retire(c);
					}
				}
			}
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			components.Clear();
			unstarted.Clear();
			componentsVersion++;
			Touch();
			destroyQueue.Clear();
			Scheduler.Clear();
			Physics.Clear();
			pendingScene = null;
			activeScene = "";
			loading = false;
			QuitRequested = false;
			Exceptions.Clear();
			Input.Clear();
			Time.Reset();
			PlayerPrefs.Drop();
			Social.SignOut();
			Purchasing.StoreStandIn.Forget();
		}

		// The frame

		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			RunStarts();
			while (Time.fixedTimeValue + Time.FixedStep <= Time.frameTime + 0.00001f)
			{
				Time.fixedTimeValue += Time.FixedStep;
				Time.inFixedStep = true;
				try
				{
					Dispatch("FixedUpdate");
					Physics.Step(Time.FixedStep);
					Scheduler.ResumeFixed();
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
			RunStarts();
			Dispatch("Update");
			Scheduler.ResumeFrame();
			Scheduler.RunInvokes();
			// Tweens tick here, with Time.deltaTime.
			try
			{
				DG.Tweening.TweenManager.Update();
			}
			catch (Exception e)
			{
				ReportException(e);
			}
			Dispatch("LateUpdate");
			Renderer.UpdateVisibility();
			Scheduler.ResumeEndOfFrame();
			Input.EndFrame();
			// Deferred destroys run here only after the end-of-frame coroutines; Unity finishes
			// them before rendering, so before WaitForEndOfFrame coroutines resume.
			ProcessDestroys();
			if (!(pendingScene is null))
			{
				LoadScene(pendingScene);
			}
		}

		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

		static void RunStarts()
		{
			if (unstarted.Count == 0)
			{
				return;
			}
			foreach (MonoBehaviour mb in unstarted.ToArray())
			{
				EnsureStarted(mb);
			}
			unstarted.RemoveAll(mb => mb.started || mb.destroyed);
		}

		// Awake, enabled and on a live object: it hears Start and the loop's messages.
		static bool Runnable(MonoBehaviour mb)
		{
			return mb.awoken && !mb.destroyed && mb.enabledFlag && mb.owner.IsLive;
		}

		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.started || !Runnable(mb))
			{
				return;
			}
			mb.started = true;
			Call(mb, "Start");
		}

		static void Dispatch(string message)
		{
			foreach (MonoBehaviour mb in Receivers(message))
			{
				if (!Runnable(mb))
				{
					continue;
				}
				EnsureStarted(mb);
				if (Runnable(mb))
				{
					Call(mb, message);
				}
			}
		}

		// Sends a message to every awake script of every live object (OnApplicationQuit).
		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Receivers(message))
			{
				if (mb.awoken && !mb.destroyed && mb.owner.IsLive)
				{
					Call(mb, message);
				}
			}
		}

		// Messages

		internal static void Call(MonoBehaviour mb, string message)
		{
			// A loop message declared with one parameter is called here with null; Unity does not
			// call an Update or Start that takes a parameter and logs a script error instead.
			SendTo(mb, message, null);
		}

		internal static void SendTo(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = MessageCache.Find(mb.GetType(), message);
			if (m is null)
			{
				return;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				object r = m.Invoke(mb, args);
				// Any message that returns IEnumerator starts a coroutine here, Update included;
				// Unity allows this for Start and collision or trigger messages but reports an
				// Update coroutine as a script error.
				if (r is IEnumerator routine && mb.owner.activeInHierarchy)
				{
					Scheduler.Start(mb, routine, null);
				}
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
			}
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			Console.WriteLine(e.StackTrace);
		}

		// Registry

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			c.serial = ++nextSerial;
			components.Add(c);
			componentsVersion++;
			if (c is MonoBehaviour mb)
			{
				unstarted.Add(mb);
			}
		}

		static void Unregister(Component c)
		{
			components.Remove(c);
			componentsVersion++;
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.IsLive)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<T> LiveComponents<T>() where T : Component
		{
			foreach (Component c in Snapshot())
			{
				if (c is T t && !c.destroyed && c.owner.IsLive)
				{
					yield return t;
				}
			}
		}

		internal static IEnumerable<T> AllComponents<T>() where T : Component
		{
			foreach (Component c in Snapshot())
			{
				if (c is T t && !c.destroyed)
				{
					yield return t;
				}
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in LiveObjects())
				{
					yield return go;
				}
				yield break;
			}
			foreach (Component c in Snapshot())
			{
				if (type.IsInstanceOfType(c) && !c.destroyed && c.owner.IsLive)
				{
					yield return c;
				}
			}
		}

		// Activation

		static void WakeAll()
		{
			foreach (Component c in Snapshot())
			{
				if (!c.destroyed && c.owner.IsLive)
				{
					Activate(c);
				}
			}
		}

		static void Activate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				if (!mb.destroyed && mb.enabledFlag && !mb.enableSent && mb.owner.IsLive)
				{
					mb.enableSent = true;
					Call(mb, "OnEnable");
				}
			}
			else if (!c.engineActive)
			{
				c.engineActive = true;
				c.OnEngineActivated();
			}
		}

		static void Deactivate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Scheduler.StopAll(mb);
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Call(mb, "OnDisable");
				}
				Scheduler.StopAll(mb);
			}
			else if (c.engineActive)
			{
				c.engineActive = false;
				c.OnEngineDeactivated();
			}
		}

		// The object and all its descendants, parents first.
		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				AddSubtree(child, list);
			}
		}

		// Runs a change of activity or parenting, then sends the activation and deactivation messages it causes.
		internal static void ChangeHierarchy(GameObject go, Action mutate)
		{
			List<GameObject> sub = Subtree(go);
			bool[] was = new bool[sub.Count];
			for (int i = 0; i < sub.Count; i++)
			{
				was[i] = sub[i].IsLive;
			}
			Touch();
			mutate();
			Touch();
			if (loading)
			{
				return;
			}
			for (int i = 0; i < sub.Count; i++)
			{
				if (was[i] && !sub[i].IsLive)
				{
					foreach (Component c in sub[i].components.ToArray())
					{
						if (!c.destroyed)
						{
							Deactivate(c);
						}
					}
				}
			}
			for (int i = 0; i < sub.Count; i++)
			{
				if (!was[i] && sub[i].IsLive)
				{
					foreach (Component c in sub[i].components.ToArray())
					{
						if (c.destroyed || !sub[i].IsLive)
						{
							break;
						}
						Activate(c);
					}
				}
			}
		}

		// A component added by AddComponent, or the components of a new clone.
		internal static void ComponentAdded(Component c)
		{
			if (!loading && c.owner.IsLive)
			{
				Activate(c);
			}
		}

		internal static void CloneAdded(GameObject root)
		{
			if (loading)
			{
				return;
			}
			foreach (GameObject go in Subtree(root))
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!go.IsLive)
					{
						break;
					}
					if (!c.destroyed)
					{
						Activate(c);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || b.owner is null || b.destroyed || !b.owner.IsLive)
			{
				return;
			}
			if (b is MonoBehaviour mb)
			{
				if (!mb.awoken)
				{
					return;
				}
				if (mb.enabledFlag && !mb.enableSent)
				{
					mb.enableSent = true;
					Call(mb, "OnEnable");
				}
				else if (!mb.enabledFlag && mb.enableSent)
				{
					mb.enableSent = false;
					Call(mb, "OnDisable");
				}
			}
		}

		// Destruction

		internal static void ScheduleDestroy(Object obj)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time));
		}

		static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= Time.time);
			destroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due)
			{
				if (!p.Key.destroyed)
				{
					DestroyNow(p.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> sub = Subtree(go);
				if (!go.IsAsset && !loading)
				{
					foreach (GameObject g in sub)
					{
						foreach (Component c in g.components.ToArray())
						{
							Retire(c);
						}
					}
				}
				Touch();
				Transform p = go.transform.parentTransform;
				if (!(p is null))
				{
					p.children.Remove(go.transform);
					go.transform.parentTransform = null;
					Transform.version++;
				}
				foreach (GameObject g in sub)
				{
					g.destroyed = true;
					Touch();
					objects.Remove(g);
					foreach (Component c in g.components)
					{
						c.destroyed = true;
						Unregister(c);
						Scheduler.StopAll(c as MonoBehaviour);
					}
				}
				return;
			}
			if (obj is Component comp)
			{
				if (comp is Transform)
				{
					// A Transform is skipped silently here; Unity also refuses to destroy it but
					// logs an error saying to destroy the GameObject instead.
					return;
				}
				if (!comp.owner.IsAsset && !loading)
				{
					Retire(comp);
				}
				comp.destroyed = true;
				comp.owner.components.Remove(comp);
				Unregister(comp);
				Scheduler.StopAll(comp as MonoBehaviour);
				return;
			}
			obj.destroyed = true;
			Touch();
		}

		// Deactivation, then OnDestroy for a script that woke.
		static void Retire(Component c)
		{
			Deactivate(c);
			if (c is MonoBehaviour mb && mb.awoken)
			{
				Call(mb, "OnDestroy");
				Scheduler.StopAll(mb);
			}
		}
	}

	// Finds a script's message or coroutine method by name (private ones too), up to MonoBehaviour.
	internal static class MessageCache
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (cache.TryGetValue((type, name), out m))
			{
				return m;
			}
			for (Type t = type; !(t is null) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
					{
						m = candidate;
						break;
					}
				}
				if (!(m is null))
				{
					break;
				}
			}
			cache[(type, name)] = m;
			return m;
		}
	}
}
