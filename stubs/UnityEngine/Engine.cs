// Stand-in for the Unity engine's player loop: the life cycle of scripts, coroutines, by-name messages, Destroy, Instantiate and scene loads.
// The host (Player, tests) runs the game with one call per frame:
//	UnityEngine.Engine.RunFrame(float deltaTime)
// which advances Time by deltaTime and runs, in order: waits for WWW requests begun earlier, pending async scene loads, main-thread posts (Android answers),
// Start (once, before a script's first Update), Update, coroutines waiting on null/WaitForSeconds/Coroutine/
// AsyncOperation/WWW, LateUpdate, coroutines waiting on WaitForEndOfFrame, then the Destroy calls made so far.
// UnityEngine.Engine.ApplicationPause(bool paused) sends OnApplicationPause(paused) to every live script.
// Scenes are built by the builders registered with Application.RegisterScene(string name, System.Action build).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;
		internal string method;

		internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1, because a load finishes within one RunFrame here; Unity reports partial
		/// progress while an async load runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Action> pendingLoads = new List<Action>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		// building: a scene builder runs (new objects are wired); suspended: Awake/OnEnable wait until it ends.
		internal static int building, suspended;

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			WWW.WaitRunning();
			Action[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (Action load in loads)
			{
				load();
			}
			Action post;
			while (posted.TryDequeue(out post))
			{
				try { post(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.live && !mb.started)
				{
					mb.started = true;
					IEnumerator routine = Invoke(mb, "Start", null, false, false) as IEnumerator;
					if (routine != null)
					{
						StartCoroutine(mb, routine);
					}
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (mb.live && mb.started)
				{
					Invoke(mb, "Update", null, false, false);
				}
			}
			StepCoroutines(false);
			foreach (MonoBehaviour mb in live)
			{
				if (mb.live && mb.started)
				{
					Invoke(mb, "LateUpdate", null, false, false);
				}
			}
			StepCoroutines(true);
			Object[] doomed = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in doomed)
			{
				Destroy(o, true);
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live)
				{
					Invoke(mb, "OnApplicationPause", paused, true, false);
				}
			}
		}

		// Runs the action on the main thread at the start of the next frame (thread-safe).
		internal static void Post(Action action) { posted.Enqueue(action); }

		// ---- components ----

		internal static Component AddRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			return c;
		}

		internal static Component Add(GameObject go, Type type)
		{
			if (type == null || go.destroyed)
			{
				Debug.LogError("AddComponent failed on '" + go.name + "': no such component type.");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.type != null && !req.type.IsAbstract && Existing(go, req.type) == null)
				{
					Add(go, req.type);
				}
			}
			Component c = AddRaw(go, type);
			if (go.wired)
			{
				Wire(c);
			}
			if (c is MonoBehaviour)
			{
				RefreshOne((MonoBehaviour)c);
			}
			return c;
		}

		internal static Component Existing(GameObject go, Type type)
		{
			foreach (Component c in go.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		internal static Type FindType(string className)
		{
			Type found;
			if (!typesByName.TryGetValue(className, out found))
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type t in types)
					{
						if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
						{
							found = t;
						}
					}
				}
				typesByName[className] = found;
			}
			return found;
		}

		// The placeholder rule: each null public serialised field of type GameObject or Transform gets the child named
		// after the field (made when missing); a field of a concrete component type gets that component (not the
		// component itself) on the object or an ancestor, else on the child named after the field (added there, and wired the same way).
		static void Wire(Component c)
		{
			// Unity does none of this: a public field left unassigned stays null there, and no
			// child object is created for it.
			for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null)
					{
						continue;
					}
					object value = null;
					if (ft == typeof(GameObject))
					{
						value = ChildFor(c.go, f.Name);
					}
					else if (ft == typeof(Transform))
					{
						value = ChildFor(c.go, f.Name).transform;
					}
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
					{
						// A component's field never points at the component itself.
						for (Transform a = c.go.transform; a != null && value == null; a = a.parent)
						{
							value = Existing(a.gameObject, ft);
							if (value == (object)c) value = null;
						}
						if (value == null)
						{
							value = ChildFor(c.go, f.Name).GetComponent(ft);
						}
					}
					if (value != null)
					{
						f.SetValue(c, value);
					}
				}
			}
		}

		static GameObject ChildFor(GameObject go, string name)
		{
			Transform found = go.transform.Find(name);
			if (found != null)
			{
				return found.gameObject;
			}
			GameObject child = new GameObject(name, go.inScene);
			child.wired = true;
			child.layer = go.layer;
			child.transform.AttachRaw(go.transform);
			return child;
		}

		// ---- activation and life cycle ----

		internal static void Refresh(GameObject go)
		{
			if (suspended == 0 && go.inScene && !go.destroyed)
			{
				RefreshTree(go.transform);
			}
		}

		static void RefreshTree(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					RefreshOne((MonoBehaviour)c);
				}
			}
			foreach (Transform child in t.children.ToArray())
			{
				RefreshTree(child);
			}
		}

		// Brings one script in line with its object: Awake once the object is first active, OnEnable/OnDisable as it
		// goes live or not; an inactive object's coroutines stop.
		internal static void RefreshOne(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			if (suspended > 0 || mb.destroyed || go == null || !go.inScene)
			{
				return;
			}
			if (!mb.awoken && !mb.dying && go.activeInHierarchy)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Invoke(mb, "Awake", null, false, false);
			}
			bool active = !mb.destroyed && !mb.dying && go.activeInHierarchy;
			if (!active)
			{
				StopCoroutines(mb);
			}
			bool live = active && mb.awoken && mb.enabled;
			if (live != mb.live)
			{
				mb.live = live;
				Invoke(mb, live ? "OnEnable" : "OnDisable", null, false, false);
			}
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj == null)
			{
				return;
			}
			if (!immediate)
			{
				pendingDestroy.Add(obj);
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				DestroyTree(go);
				go.transform.Detach();
			}
			else if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			}
			else if (c != null)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.dying = true;
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
			{
				return;
			}
			c.dying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				if (mb.live)
				{
					mb.live = false;
					Invoke(mb, "OnDisable", null, false, false);
				}
				if (mb.awoken)
				{
					Invoke(mb, "OnDestroy", null, false, false);
				}
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- Instantiate: a deep copy of the object tree; serialised fields copied, references inside the tree remapped ----

		internal static Object Clone(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null)
			{
				return original.ShallowCopy();
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			suspended++;
			try
			{
				root = CloneTree(src.transform, null, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
					}
				}
			}
			finally
			{
				suspended--;
			}
			Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(Transform t, Transform parent, Dictionary<object, object> map)
		{
			GameObject s = t.gameObject;
			GameObject g = new GameObject(s.name, true);
			g.wired |= s.wired;
			g.layer = s.layer;
			g.tag = s.tag;
			g.activeFlag = s.activeFlag;
			g.transform.localPosition = t.localPosition;
			g.transform.localRotation = t.localRotation;
			g.transform.localScale = t.localScale;
			if (parent != null)
			{
				g.transform.AttachRaw(parent);
			}
			map[s] = g;
			map[t] = g.transform;
			foreach (Component c in s.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = AddRaw(g, c.GetType());
					if (c is Behaviour)
					{
						((Behaviour)n).enabled = ((Behaviour)c).enabled;
					}
					map[c] = n;
				}
			}
			foreach (Transform child in t.children)
			{
				if (!child.destroyed)
				{
					CloneTree(child, g.transform, map);
				}
			}
			return g;
		}

		// Unity's serialisation: public fields, not static, readonly or [NonSerialized]; the state of the
		// engine's own components (Camera, AudioSource, ...) is copied whole.
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Private fields of script types are not copied, so ones marked
					// [SerializeField] keep the values the clone's constructor gives them, unlike
					// Unity, which serialises such fields.
					if ((engine || f.IsPublic) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						object value;
						if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out value))
						{
							f.SetValue(to, value);
						}
					}
				}
			}
		}

		static bool CopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return !typeof(Delegate).IsAssignableFrom(declared);
			}
			object mapped;
			if (v is Object)
			{
				if (map.TryGetValue(v, out mapped))
				{
					copy = mapped;
				}
				return true;
			}
			// Values nested deeper than this are not copied, and the field keeps the clone's own
			// default; Unity's serialiser allows nesting down to 10 levels.
			if (depth > 7)
			{
				return false;
			}
			Array array = v as Array;
			if (array != null)
			{
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object e;
					if (CopyValue(array.GetValue(i), a.GetType().GetElementType(), map, depth + 1, out e))
					{
						a.SetValue(e, i);
					}
				}
				copy = a;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v)
				{
					object e;
					CopyValue(item, vt.GetGenericArguments()[0], map, depth + 1, out e);
					list.Add(e);
				}
				copy = list;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is IEnumerable))
			{
				copy = Activator.CreateInstance(vt, true);
				CopyFields(v, copy, vt, map, depth + 1);
				return true;
			}
			return false;
		}

		// ---- by-name calls ----

		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, hasArg), out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int n = m.GetParameters().Length;
					if (n == (hasArg ? 1 : 0))
					{
						found = m;
						break;
					}
					if (n <= 1)
					{
						other = m;
					}
				}
				found = found ?? other;
			}
			methods[(type, name, hasArg)] = found;
			return found;
		}

		// Calls the script's method of that name (any access level, 0 or 1 parameter); exceptions are logged, as Unity does.
		internal static object Invoke(MonoBehaviour mb, string name, object value, bool hasArg, bool require)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null)
			{
				if (require)
				{
					Debug.LogError("Method '" + name + "' not found on " + mb.GetType().Name + ".");
				}
				return null;
			}
			try
			{
				object[] args = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					object a = hasArg ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : null;
					if (a == null && pt.IsValueType)
					{
						a = Activator.CreateInstance(pt);
					}
					else if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible)
					{
						a = Convert.ChangeType(a, pt);
					}
					args = new object[] { a };
				}
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// mode 0: the object; 1: the object and its ancestors.
		internal static void Send(GameObject go, string method, object value, bool hasArg, SendMessageOptions options, int mode)
		{
			bool received = false;
			for (Transform t = go.transform; t != null; t = mode == 1 ? t.parent : null)
			{
				received |= SendTo(t.gameObject, method, value, hasArg);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		static bool SendTo(GameObject go, string method, object value, bool hasArg)
		{
			bool received = false;
			if (go.destroyed || !go.activeInHierarchy)
			{
				return false;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), method, hasArg) != null)
				{
					received = true;
					Invoke((MonoBehaviour)c, method, value, hasArg, false);
				}
			}
			return received;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (mb.destroyed || !mb.go.inScene || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb);
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string method = null)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)mb && (method == null || co.method == method))
				{
					co.done = true;
				}
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame || endOfFrame)
			{
				return w is WaitForEndOfFrame && endOfFrame;
			}
			return w is WaitForSeconds ? Time.time >= co.waitUntil
				: w is Coroutine ? ((Coroutine)w).done
				: w is AsyncOperation ? ((AsyncOperation)w).isDone
				: w is WWW ? ((WWW)w).isDone
				: Time.frameCount > co.waitFrame;
		}

		// Runs the coroutine to its next wait; a yielded IEnumerator runs nested.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.wait = y;
				co.waitFrame = Time.frameCount;
				if (y is WaitForSeconds)
				{
					co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				}
				return;
			}
		}

		// ---- scenes ----

		internal static void LoadScene(string name, bool additive, AsyncOperation op)
		{
			Action build;
			if (!Application.scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded: no builder is registered for it.");
			}
			else
			{
				if (!additive)
				{
					foreach (GameObject go in objects.ToArray())
					{
						if (!go.destroyed && go.transform.parent == null && !go.keep)
						{
							Destroy(go, true);
						}
					}
				}
				building++;
				suspended++;
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					building--;
					suspended--;
				}
				int index = Application.sceneNames.IndexOf(name);
				if (!additive)
				{
					Application.loadedLevelName = name;
				}
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parent == null)
					{
						Refresh(go);
					}
				}
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.live)
					{
						Invoke(mb, "OnLevelWasLoaded", index, true, false);
					}
				}
			}
			if (op != null)
			{
				op.isDone = true;
			}
		}
	}
}
