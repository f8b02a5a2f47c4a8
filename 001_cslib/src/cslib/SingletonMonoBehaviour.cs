using UnityEngine;

/// <summary>
/// One shared component T. The first use makes a GameObject named after T holding it, kept across
/// scene loads. In the global namespace, like Singleton.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			// A destroyed component compares equal to null, so a lost holder is made again.
			if(instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}
}
