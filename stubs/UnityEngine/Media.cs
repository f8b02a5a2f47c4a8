// Stand-in for the Unity engine's rendering, camera, animation, audio, collider and immediate-mode GUI types: inert holders of their state (nothing is drawn or heard).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera setCurrent;

		// The camera on the live object named "Main Camera" (or tagged MainCamera), else the first live camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects.ToArray())
				{
					Camera c = go.destroyed || !go.activeInHierarchy ? null : (Camera)Engine.Existing(go, typeof(Camera));
					if (c != null && c.enabled)
					{
						// Unity picks the main camera by the MainCamera tag only; the name test is
						// this stub's.
						if (go.name == "Main Camera" || go.tag == "MainCamera")
						{
							return c;
						}
						first = first ?? c;
					}
				}
				return first;
			}
		}

		public static Camera current { get { return setCurrent != null ? setCurrent : main; } }
		public static void SetupCurrent(Camera cur) { setCurrent = cur; }

		public float fov { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;

		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = Mathf.Sin(fov * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fov * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * h * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2f - 1f) * h;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Material _material;

		public bool enabled { get; set; } = true;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		/// <summary>
		/// These bounds have zero size at the position, unlike Unity's, which enclose the rendered
		/// mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public float time { get; set; }
		public bool enabled { get; set; }
	}

	// Nothing animates: Play enables the clip's state and isPlaying stays false.
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					states[name] = s = new AnimationState { name = name };
				}
				return s;
			}
		}

		public bool Play(string animation) { this[animation].enabled = true; return true; }
		public AnimationState PlayQueued(string animation) { return this[animation]; }
		public void CrossFade(string animation) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation) { return this[animation]; }
		/// <summary>
		/// Stop leaves the state enabled in this stub, unlike Unity, which stops the clip and
		/// rewinds it.
		/// </summary>
		public void Stop(string name) { }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
	}

	public class AudioClip : Object { }

	// Play does nothing audible: it only marks the source as playing until Stop or Pause.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class GUITexture : Behaviour { }

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		// No font is loaded: a character counts as 10 by 20 pixels.
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content == null || content.text == null ? "" : content.text;
			return new Vector2(text.Length * 10f, 20f);
		}
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}
}
