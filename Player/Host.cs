// The start (the host's part of Unity): runs the engine stand-in's frames and stands in for the device's screen and touch screen with typed lines.
//	show                  the active windows and widgets by hierarchy path (label texts, sprite names, buttons, checkboxes, inputs)
//	click PATH            NGUI's click: OnClick sent to the object at PATH
//	click PATH FUNCTION   the UIButtonMessage the missing prefab wired there: FUNCTION, with the object, sent to its one target, the first
//	                      object from PATH upwards that has a function of that name
//	type PATH TEXT        sets that UIInput's text
//	wait SECONDS          runs frames for that long of game time
//	button EVENT [WINDOW] a button of the missing main HUD prefab: a ButtonEvent with that eventName and, as targetWindow, the window that
//	                      UIManager.instance or the current scene controller holds under the name WINDOW, clicked
//	key NAME              one frame in which that key (a KeyCode name, e.g. Escape) goes up
//	swipe PATH DX DY      a touch on the object at PATH dragged DX, DY pixels and let go (OnPress, OnDrag, OnPress), as NGUI sends it
//	pause, resume         the app going to the background and back (OnApplicationPause)
//	shake                 the device shaken: a few frames of strong acceleration
//	quit
// A PATH starts at a root object ("UI Root (2D)/winMain/btnStart"); names may hold spaces, the longest path that names an active object wins.
// Where several active siblings share a name, show prints "#n" after it (from 1, in their order) and a PATH takes "name#n".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Game time of one frame.
	/// </summary>
	public float frameTime = 1f / 30f;

	/// <summary>
	/// Frames run after each command, so that its answers arrive before the next.
	/// </summary>
	public int settleFrames = 10;

	/// <summary>
	/// Real milliseconds left between frames, for the server's answers to travel.
	/// </summary>
	public int framePause = 2;

	/// <summary>
	/// Loads the first scene (the scenes must be registered) and runs frames until it has handed on.
	/// </summary>
	public void Start()
	{
		Application.LoadLevel(Scenes.First);
		RunFrames(settleFrames);
	}

	public void RunFrames(int count)
	{
		for (int i = 0; i < count && !Application.hasQuit; i++)
		{
			Engine.RunFrame(frameTime);
			if (framePause > 0)
			{
				Thread.Sleep(framePause);
			}
		}
	}

	public void Wait(float seconds)
	{
		RunFrames((int)Math.Ceiling(seconds / frameTime));
	}

	/// <summary>
	/// Runs one typed line, then a few frames; false when the session ends (quit, or the game quit).
	/// </summary>
	public bool Execute(string line, TextWriter output)
	{
		string text = line.Trim();
		int space = text.IndexOf(' ');
		string command = space < 0 ? text : text.Substring(0, space);
		string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
		switch (command)
		{
			case "":
				return !Application.hasQuit;
			case "quit":
				return false;
			case "show":
				Show(output);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					output.WriteLine("wait SECONDS");
					return true;
				}
				Wait(seconds);
				return !Application.hasQuit;
			case "click":
				Click(rest, output);
				break;
			case "type":
				Type(rest, output);
				break;
			case "button":
				Button(rest, output);
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(rest, out key))
				{
					output.WriteLine("no key " + rest);
					return true;
				}
				Input.keysUp.Add(key);
				break;
			case "shake":
				for (int i = 0; i < 6; i++)
				{
					Input.acceleration = i % 2 == 0 ? new Vector3(3f, 0f, 0f) : Vector3.zero;
					RunFrames(1);
				}
				break;
			case "swipe":
				Swipe(rest, output);
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause(command == "pause");
				break;
			default:
				output.WriteLine("unknown command: " + command + " (show, click PATH [FUNCTION], type PATH TEXT, wait SECONDS, button EVENT [WINDOW], key NAME, swipe PATH DX DY, pause, resume, shake, quit)");
				return true;
		}
		RunFrames(settleFrames);
		return !Application.hasQuit;
	}

	void Click(string rest, TextWriter output)
	{
		string function;
		GameObject go = Resolve(rest, out function);
		if (go == null)
		{
			output.WriteLine("no active object at " + rest);
		}
		else if (!Clickable(go))
		{
			output.WriteLine(PathOf(go.transform) + " is disabled");
		}
		else if (function.Length == 0)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// The button message's one target: the first object from the button upwards with a receiver.
			Transform t = go.transform;
			while (t.parent != null && !Receives(t.gameObject, function))
			{
				t = t.parent;
			}
			t.gameObject.SendMessage(function, go, SendMessageOptions.RequireReceiver);
		}
	}

	void Swipe(string rest, TextWriter output)
	{
		string distance;
		GameObject go = Resolve(rest, out distance);
		string[] d = distance.Split(' ');
		float dx, dy;
		if (go == null || d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
			|| !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
		{
			output.WriteLine("swipe PATH DX DY: no active object or distance at " + rest);
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The HUD button of the missing prefab: made under the HUD root, clicked, and dropped.
	/// </summary>
	void Button(string rest, TextWriter output)
	{
		string[] words = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		ButtonEvent.EventOnClick eventName;
		if (words.Length == 0 || !Enum.TryParse(words[0], out eventName))
		{
			output.WriteLine("button EVENT [WINDOW]: no event " + rest);
			return;
		}
		UIWindow window = null;
		if (words.Length > 1)
		{
			window = WindowOf(UIManager.instance, words[1]) ?? WindowOf(SceneBase.instance, words[1]);
			if (window == null)
			{
				output.WriteLine("no window " + words[1]);
				return;
			}
		}
		GameObject go = new GameObject("HUD " + words[0]);
		ButtonEvent button = go.AddComponent<ButtonEvent>();
		button.eventName = eventName;
		button.targetWindow = window;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(go);
	}

	/// <summary>
	/// The window a controller holds under a property or field of that name.
	/// </summary>
	static UIWindow WindowOf(object holder, string name)
	{
		if (holder == null || holder.Equals(null))
		{
			return null;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		PropertyInfo property = holder.GetType().GetProperty(name, flags);
		FieldInfo field = holder.GetType().GetField(name, flags);
		object value = property != null ? property.GetValue(holder) : field != null ? field.GetValue(holder) : null;
		return value as UIWindow;
	}

	void Type(string rest, TextWriter output)
	{
		string text;
		GameObject go = Resolve(rest, out text);
		UIInput[] inputs = go != null ? go.GetComponents<UIInput>() : new UIInput[0];
		if (inputs.Length == 0)
		{
			output.WriteLine("no input at " + rest);
			return;
		}
		inputs[0].text = text;
	}

	/// <summary>
	/// The object named by the longest leading part of the words, and the words after it.
	/// </summary>
	static GameObject Resolve(string words, out string remainder)
	{
		string[] parts = words.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for (int n = parts.Length; n > 0; n--)
		{
			GameObject go = Find(string.Join(" ", parts, 0, n));
			if (go != null)
			{
				remainder = string.Join(" ", parts, n, parts.Length - n);
				return go;
			}
		}
		remainder = "";
		return null;
	}

	/// <summary>
	/// The active object at a hierarchy path ("Root/child/grandchild").
	/// </summary>
	public static GameObject Find(string path)
	{
		Transform found = Descend(null, path.TrimStart('/').Split('/'), 0);
		return found != null ? found.gameObject : null;
	}

	/// <summary>
	/// The object below t (below the roots when t is null) named by names[index..].
	/// </summary>
	static Transform Descend(Transform t, string[] names, int index)
	{
		if (index == names.Length)
		{
			return t;
		}
		// "name#n": the n-th active child of that name.
		string name = names[index];
		int hash = name.LastIndexOf('#'), wanted = 0, seen = 0;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out wanted))
		{
			name = name.Substring(0, hash);
		}
		foreach (Transform child in Children(t))
		{
			if (child.name != name || !child.gameObject.activeSelf || (wanted > 0 && ++seen != wanted))
			{
				continue;
			}
			Transform found = Descend(child, names, index + 1);
			if (found != null || wanted > 0)
			{
				return found;
			}
		}
		return null;
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		if (t == null)
		{
			return Roots();
		}
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t)
		{
			children.Add(child);
		}
		return children;
	}

	/// <summary>
	/// The active root objects, in the order they were made.
	/// </summary>
	static List<Transform> Roots()
	{
		List<Transform> roots = new List<Transform>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (t.parent == null)
			{
				roots.Add(t);
			}
		}
		return roots;
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// The screen: the loaded scene, then each active window and widget, by hierarchy path.
	/// </summary>
	public void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		ShowChildren(null, "", false, output);
	}

	/// <summary>
	/// inUI: below a window or a scene's UI root, where a bare object stands for a part of the missing prefab (a button, an icon).
	/// </summary>
	static void Show(Transform t, string path, bool inUI, TextWriter output)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		string seen = Describe(t.gameObject, inUI);
		if (seen != null)
		{
			output.WriteLine(path + "  " + seen);
		}
		inUI |= t.GetComponents<UIWindow>().Length > 0 || t.GetComponents<SceneBase>().Length > 0;
		ShowChildren(t, path + "/", inUI, output);
	}

	/// <summary>
	/// The children of t (the roots when t is null), a repeated name followed by "#n".
	/// </summary>
	static void ShowChildren(Transform t, string path, bool inUI, TextWriter output)
	{
		Dictionary<string, int> count = new Dictionary<string, int>(), index = new Dictionary<string, int>();
		foreach (Transform child in Children(t))
		{
			if (child.gameObject.activeSelf)
			{
				count[child.name] = count.TryGetValue(child.name, out int n) ? n + 1 : 1;
			}
		}
		foreach (Transform child in Children(t))
		{
			string name = child.name;
			if (child.gameObject.activeSelf && count[name] > 1)
			{
				index[name] = index.TryGetValue(name, out int n) ? n + 1 : 1;
				name += "#" + index[name];
			}
			Show(child, path + name, inUI, output);
		}
	}

	/// <summary>
	/// What the object shows; null when nothing. A widget that is disabled or empty is not drawn.
	/// </summary>
	static string Describe(GameObject go, bool inUI)
	{
		List<string> seen = new List<string>();
		foreach (UIWindow w in go.GetComponents<UIWindow>())
		{
			seen.Add("window " + w.state);
		}
		foreach (UILabel label in go.GetComponents<UILabel>())
		{
			if (label.enabled && label.text.Length > 0)
			{
				seen.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
			}
		}
		foreach (UISprite sprite in go.GetComponents<UISprite>())
		{
			if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
			{
				seen.Add("sprite " + sprite.spriteName);
			}
		}
		foreach (UIInput input in go.GetComponents<UIInput>())
		{
			seen.Add("input \"" + input.text + "\"");
		}
		UICheckbox[] boxes = go.GetComponents<UICheckbox>();
		UIButtonMessage[] messages = go.GetComponents<UIButtonMessage>();
		string state = Clickable(go) ? "enabled" : "disabled";
		if (boxes.Length > 0)
		{
			seen.Add("checkbox " + (boxes[0].isChecked ? "checked" : "unchecked") + " (" + state + ")");
		}
		else if (messages.Length > 0 && !string.IsNullOrEmpty(messages[0].functionName))
		{
			seen.Add("button " + messages[0].functionName + " (" + state + ")");
		}
		else if (go.GetComponents<UIButton>().Length > 0 || Receives(go, "OnClick"))
		{
			seen.Add("button (" + state + ")");
		}
		else if (inUI && go.transform.childCount == 0 && go.GetComponents<Component>().Length == 1)
		{
			seen.Add("object");
		}
		return seen.Count > 0 ? string.Join(", ", seen) : null;
	}

	/// <summary>
	/// A script there has a function of that name (NGUI's click: OnClick).
	/// </summary>
	static bool Receives(GameObject go, string function)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == function && m.GetParameters().Length <= 1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// NGUI reaches an object through its collider, and a disabled button has none enabled.
	/// </summary>
	static bool Clickable(GameObject go)
	{
		foreach (Collider c in go.GetComponents<Collider>())
		{
			if (!c.enabled)
			{
				return false;
			}
		}
		foreach (UIButton b in go.GetComponents<UIButton>())
		{
			if (!b.isEnabled)
			{
				return false;
			}
		}
		return true;
	}
}
