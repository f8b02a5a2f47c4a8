using UnityEngine;

/// <summary>
/// Provides a convenient way to show effects, as SfxLibrary does for sounds. Effects are prefabs
/// in Resources "Fx/&lt;name&gt;".
/// </summary>
public class FxLibrary : MonoBehaviour
{
	public static FxLibrary instance{private set; get;}

	public GameObject fxColorSmoke;
	public GameObject fxWater;

	public FxLibrary(){
		instance = this;
	}

	/// <summary>
	/// Adds the effect "Fx/name" as a child of parent and returns it. A missing parent returns null.
	/// </summary>
	public static GameObject AddFx(GameObject parent, string name)
	{
		if (parent == null)
			return null;
		GameObject prefab = Resources.Load("Fx/" + name) as GameObject;
		if (prefab == null)
			return null;
		return NGUITools.AddChild(parent, prefab);
	}

	/// <summary>
	/// Plays a copy of fx at a world position. The copy is left in the scene, like the effects
	/// AddFx places.
	/// </summary>
	public GameObject PlayFx(Vector3 position, GameObject fx)
	{
		if (fx == null)
			return null;
		return Instantiate(fx, position, Quaternion.identity) as GameObject;
	}
}
