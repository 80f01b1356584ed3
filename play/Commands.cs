// The start's host: finding objects by name or path, and the input commands (click, toggle, type, slide, down/drag/up, key, answer).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Host
{
	#region Finding objects
	/// <summary>
	/// Every scene object (active or not, DontDestroyOnLoad included, prefabs excluded), in hierarchy order.
	/// </summary>
	public List<GameObject> SceneObjects()
	{
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Roots())
		{
			AddTree(root.transform, all);
		}
		return all;
	}

	/// <summary>
	/// The root objects of the scene, in creation order.
	/// </summary>
	static List<GameObject> Roots()
	{
		return new List<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());
	}

	static void AddTree(Transform t, List<GameObject> all)
	{
		all.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
		{
			AddTree(t.GetChild(i), all);
		}
	}

	/// <summary>
	/// The hierarchy path of an object, e.g. "Ui_Manager/main_Gui/play_Btn".
	/// </summary>
	public static string PathOf(GameObject go)
	{
		StringBuilder sb = new StringBuilder(go.name);
		Transform t = go.transform.parent;
		while (t != null)
		{
			sb.Insert(0, t.name + "/");
			t = t.parent;
		}
		return sb.ToString();
	}

	/// <summary>
	/// Objects whose path is NAME or ends with "/NAME" (a name alone, or a path suffix like main_Gui/play_Btn).
	/// </summary>
	public List<GameObject> Matches(string name)
	{
		string wanted = name.Trim('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in SceneObjects())
		{
			string path = PathOf(go);
			if (path == wanted || path.EndsWith("/" + wanted, StringComparison.Ordinal))
			{
				found.Add(go);
			}
		}
		return found;
	}

	/// <summary>
	/// The object NAME names: the only active match, else (when allowed) the only match. Null if none; then `problem` says why.
	/// </summary>
	public GameObject Find(string name, bool activeOnly, out string problem)
	{
		problem = null;
		List<GameObject> found = Matches(name);
		List<GameObject> active = found.FindAll(go => go.activeInHierarchy);
		if (found.Count == 0)
		{
			problem = "no object named " + name;
			return null;
		}
		if (active.Count == 1)
		{
			return active[0];
		}
		if (active.Count > 1)
		{
			problem = "ambiguous name " + name + ": " + Paths(active);
			return null;
		}
		if (activeOnly)
		{
			problem = (found.Count == 1 ? PathOf(found[0]) : name) + " is inactive";
			return null;
		}
		if (found.Count == 1)
		{
			return found[0];
		}
		problem = "ambiguous name " + name + ": " + Paths(found);
		return null;
	}

	/// <summary>
	/// The object NAME names (active preferred); throws if there is none.
	/// </summary>
	public GameObject Find(string name)
	{
		string problem;
		GameObject go = Find(name, false, out problem);
		if (go == null)
		{
			throw new CommandError(problem);
		}
		return go;
	}

	static string Paths(List<GameObject> objects)
	{
		List<string> paths = new List<string>();
		for (int i = 0; i < objects.Count && i < 8; i++)
		{
			paths.Add(PathOf(objects[i]));
		}
		if (objects.Count > 8)
		{
			paths.Add("... (" + objects.Count + ")");
		}
		return string.Join(", ", paths);
	}

	/// <summary>
	/// The active object for a tap; prints why not and returns null when a finger cannot reach it.
	/// </summary>
	GameObject Reach(string command, string name)
	{
		string problem;
		GameObject go = Find(name, true, out problem);
		if (go == null)
		{
			Say(command + " " + name + ": " + problem + ", nothing happens");
		}
		return go;
	}

	/// <summary>
	/// Why a finger cannot use this control (null if it can): disabled, not interactable, or under a CanvasGroup that is not interactable.
	/// </summary>
	public static string Blocked(Selectable control)
	{
		if (!control.enabled)
		{
			return "its " + control.GetType().Name + " is disabled";
		}
		if (!control.interactable)
		{
			return "not interactable";
		}
		Transform t = control.transform;
		while (t != null)
		{
			foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
			{
				if (!group.enabled)
				{
					continue;
				}
				if (!group.interactable)
				{
					return "under a CanvasGroup that is not interactable (" + PathOf(t.gameObject) + ")";
				}
				if (group.ignoreParentGroups)
				{
					return null;
				}
			}
			t = t.parent;
		}
		return null;
	}

	#endregion

	#region Taps
	/// <summary>
	/// A tap on NAME: pointer down, up and click reach the object's handlers, and its Button is pressed.
	/// </summary>
	void Click(string name)
	{
		GameObject go = Reach("click", name);
		if (go == null)
		{
			return;
		}
		string path = PathOf(go);
		Button button = go.GetComponent<Button>();
		List<Component> downs = Handlers<IPointerDownHandler>(go);
		List<Component> ups = Handlers<IPointerUpHandler>(go);
		List<Component> clicks = Handlers<IPointerClickHandler>(go);
		if (button == null && downs.Count == 0 && ups.Count == 0 && clicks.Count == 0)
		{
			Say("click " + path + ": no Button on it, nothing happens");
			return;
		}
		if (button != null)
		{
			string why = Blocked(button);
			if (why != null)
			{
				Say("click " + path + ": " + why + ", nothing happens");
				return;
			}
		}
		Say("clicked " + path);
		PointerEventData data = NewPointer(TakeFingerId(), ScreenCentre());
		foreach (Component c in downs)
		{
			((IPointerDownHandler)c).OnPointerDown(data);
		}
		foreach (Component c in ups)
		{
			((IPointerUpHandler)c).OnPointerUp(data);
		}
		foreach (Component c in clicks)
		{
			((IPointerClickHandler)c).OnPointerClick(data);
		}
		if (button != null)
		{
			button.onClick.Invoke();
		}
	}

	void SetToggle(string name, string state)
	{
		bool on;
		string s = state.ToLowerInvariant();
		if (s == "on" || s == "true" || s == "1")
		{
			on = true;
		}
		else if (s == "off" || s == "false" || s == "0")
		{
			on = false;
		}
		else
		{
			throw new CommandError("usage: toggle NAME on|off");
		}
		string path;
		Toggle toggle = Control<Toggle>("toggle", name, out path);
		if (toggle == null)
		{
			return;
		}
		if (toggle.isOn == on)
		{
			Say("toggle " + path + " is already " + (on ? "on" : "off"));
			return;
		}
		toggle.isOn = on;
		Say("toggle " + path + " " + (toggle.isOn ? "on" : "off"));
	}

	/// <summary>
	/// Types TEXT into the InputField as a user would: the text changes (onValueChanged), then editing ends (onEndEdit).
	/// </summary>
	void Type(string name, string text)
	{
		string path;
		InputField field = Control<InputField>("type", name, out path);
		if (field == null)
		{
			return;
		}
		if (field.text != text)
		{
			field.text = text;
		}
		field.onEndEdit.Invoke(field.text);
		Say("typed " + Quote(field.text) + " into " + path);
	}

	void Slide(string name, float value)
	{
		string path;
		Slider slider = Control<Slider>("slide", name, out path);
		if (slider == null)
		{
			return;
		}
		slider.value = value;
		Say("slid " + path + " to " + Format(slider.value));
	}

	/// <summary>
	/// The control of type T on the active object NAME, for a finger; prints why not and returns null when a finger cannot use it.
	/// </summary>
	T Control<T>(string command, string name, out string path) where T : Selectable
	{
		path = null;
		GameObject go = Reach(command, name);
		if (go == null)
		{
			return null;
		}
		path = PathOf(go);
		T control = go.GetComponent<T>();
		string why = control == null ? "no " + typeof(T).Name + " on it" : Blocked(control);
		if (why != null)
		{
			Say(command + " " + path + ": " + why + ", nothing happens");
			return null;
		}
		return control;
	}

	void Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, true, out key))
		{
			Say("key " + name + ": no such KeyCode");
			return;
		}
		EngineHost.PressKey(key);
		Say("key " + key);
	}

	void Answer(string result)
	{
		if (!NativePopUps.Pending)
		{
			Say("answer " + result + ": no pop-up is pending");
			return;
		}
		bool taken = NativePopUps.Answer(result.ToUpperInvariant());
		Say(taken ? "answered " + result.ToUpperInvariant() : "answer " + result + ": not accepted");
	}
	#endregion

	#region Fingers (down / drag / up)
	/// <summary>
	/// A finger that is down: the object it pressed and its pointer (id, position, whether it is dragging).
	/// </summary>
	class Finger
	{
		public GameObject pressed;
		public PointerEventData data;
	}

	readonly List<Finger> fingers = new List<Finger>();

	int TakeFingerId()
	{
		int id = 0;
		while (fingers.Exists(f => f.data.pointerId == id))
		{
			id++;
		}
		return id;
	}

	static Vector2 ScreenCentre()
	{
		return new Vector2(Screen.width / 2f, Screen.height / 2f);
	}

	static PointerEventData NewPointer(int id, Vector2 position)
	{
		PointerEventData data = new PointerEventData();
		data.pointerId = id;
		data.position = position;
		return data;
	}

	/// <summary>
	/// The components on `go` implementing T (Selectables excluded: their press is the click itself).
	/// </summary>
	static List<Component> Handlers<T>(GameObject go)
	{
		List<Component> found = new List<Component>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is T && !(c is Selectable))
			{
				found.Add(c);
			}
		}
		return found;
	}

	/// <summary>
	/// Sends an event of type T for a press on `go` to the object that takes it: itself or its nearest parent with a
	/// handler, as Unity's event bubbling does. False if nothing takes it.
	/// </summary>
	static bool Send<T>(GameObject go, Action<T> send)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			List<Component> handlers = Handlers<T>(t.gameObject);
			if (handlers.Count > 0)
			{
				foreach (Component c in handlers)
				{
					send((T)(object)c);
				}
				return true;
			}
		}
		return false;
	}

	void Pointer(string command, List<string> args)
	{
		string name = args[0];
		bool hasPoint = args.Count >= 3;
		Vector2 point = hasPoint ? new Vector2(ParseFloat(args[1]), ParseFloat(args[2])) : ScreenCentre();
		GameObject go = Reach(command, name);
		if (go == null)
		{
			return;
		}
		string path = PathOf(go);
		if (command == "down")
		{
			Down(go, path, point);
		}
		else
		{
			Finger finger = NearestFinger(go, hasPoint ? point : (Vector2?)null);
			if (finger == null)
			{
				Say(command + " " + path + ": no finger is down on it, nothing happens");
				return;
			}
			if (command == "drag")
			{
				Drag(finger, path, point);
			}
			else
			{
				Up(finger, path, hasPoint ? point : finger.data.position);
			}
		}
	}

	void Down(GameObject go, string path, Vector2 point)
	{
		Finger finger = new Finger();
		finger.pressed = go;
		finger.data = NewPointer(TakeFingerId(), point);
		fingers.Add(finger);
		bool taken = Send<IPointerDownHandler>(go, h => h.OnPointerDown(finger.data));
		Say("finger " + finger.data.pointerId + " down on " + path + " at " + Point(point) + (taken ? "" : " (nothing takes the press)"));
	}

	void Drag(Finger finger, string path, Vector2 point)
	{
		finger.data.position = point;
		if (!finger.data.dragging)
		{
			finger.data.dragging = true;
			Send<IBeginDragHandler>(finger.pressed, h => h.OnBeginDrag(finger.data));
		}
		bool taken = Send<IDragHandler>(finger.pressed, h => h.OnDrag(finger.data));
		Say("finger " + finger.data.pointerId + " dragged on " + path + " to " + Point(point) + (taken ? "" : " (nothing takes the drag)"));
	}

	void Up(Finger finger, string path, Vector2 point)
	{
		finger.data.position = point;
		fingers.Remove(finger);
		Send<IPointerUpHandler>(finger.pressed, h => h.OnPointerUp(finger.data));
		if (finger.data.dragging)
		{
			Send<IEndDragHandler>(finger.pressed, h => h.OnEndDrag(finger.data));
		}
		else if (finger.pressed != null && finger.pressed.activeInHierarchy)
		{
			// Down and up on the same object without a drag is a click, as a tap is.
			Send<IPointerClickHandler>(finger.pressed, h => h.OnPointerClick(finger.data));
			Button button = finger.pressed.GetComponent<Button>();
			if (button != null && Blocked(button) == null)
			{
				button.onClick.Invoke();
			}
		}
		Say("finger " + finger.data.pointerId + " up from " + path + " at " + Point(point));
	}

	/// <summary>
	/// The finger down on `go` (or on its children); with several, the one nearest to `point`.
	/// </summary>
	Finger NearestFinger(GameObject go, Vector2? point)
	{
		Finger best = null;
		float bestDistance = float.MaxValue;
		foreach (Finger finger in fingers)
		{
			if (finger.pressed == null || !Within(finger.pressed.transform, go.transform))
			{
				continue;
			}
			float distance = point.HasValue ? (finger.data.position - point.Value).sqrMagnitude : finger.data.pointerId;
			if (best == null || distance < bestDistance)
			{
				best = finger;
				bestDistance = distance;
			}
		}
		return best;
	}

	static bool Within(Transform t, Transform ancestor)
	{
		while (t != null)
		{
			if (t == ancestor)
			{
				return true;
			}
			t = t.parent;
		}
		return false;
	}

	static string Point(Vector2 p)
	{
		return Format(p.x) + " " + Format(p.y);
	}
	#endregion
}
