// The start (the host's part of Unity): runs the engine stand-in's frames and stands in for the device's screen and touch screen with typed lines.
//	show                  the active windows and widgets by hierarchy path (label texts, sprite names, buttons, checkboxes, inputs)
//	click PATH            NGUI's click: OnClick sent to the object at PATH
//	click PATH FUNCTION   the UIButtonMessage the missing prefab wired there: FUNCTION, with the object, sent upwards from it
//	type PATH TEXT        sets that UIInput's text
//	wait SECONDS          runs frames for that long of game time
//	quit
// A PATH starts at a root object ("UI Root (2D)/winMain/btnStart"); names may hold spaces, the longest path that names an active object wins.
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
			default:
				output.WriteLine("unknown command: " + command + " (show, click PATH [FUNCTION], type PATH TEXT, wait SECONDS, quit)");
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
			go.SendMessageUpwards(function, go, SendMessageOptions.RequireReceiver);
		}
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
		string[] names = path.TrimStart('/').Split('/');
		foreach (Transform root in Roots())
		{
			Transform found = root.name == names[0] ? Descend(root, names, 1) : null;
			if (found != null)
			{
				return found.gameObject;
			}
		}
		return null;
	}

	static Transform Descend(Transform t, string[] names, int index)
	{
		if (index == names.Length)
		{
			return t;
		}
		foreach (Transform child in t)
		{
			Transform found = child.name == names[index] && child.gameObject.activeSelf ? Descend(child, names, index + 1) : null;
			if (found != null)
			{
				return found;
			}
		}
		return null;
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
		foreach (Transform root in Roots())
		{
			Show(root, root.name, false, output);
		}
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
		foreach (Transform child in t)
		{
			Show(child, path + "/" + child.name, inUI, output);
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
		else if (go.GetComponents<UIButton>().Length > 0 || HasOnClick(go))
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
	/// A script there answers NGUI's click.
	/// </summary>
	static bool HasOnClick(GameObject go)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (t.GetMethod("OnClick", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
				{
					return true;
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
