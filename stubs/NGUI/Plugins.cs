// Plain stand-in for the small Unity plug-ins the code names: the Standard Assets camera scripts (SmoothFollow, SmoothLookAt), MeleeWeaponTrail, GooglePlayDownloader.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	// Only the code sets it: no placeholder child is made for it.
	[HideInInspector] public Transform target;
	public float distance = 10f;
	public float height = 5f;

	// Stays distance behind the target and height above it, looking at it.
	void LateUpdate()
	{
		if (target == null)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}

public class SmoothLookAt : MonoBehaviour
{
	[HideInInspector] public Transform target;

	void LateUpdate()
	{
		if (target != null)
			transform.LookAt(target);
	}
}

// A sword trail; there is nothing to draw.
public class MeleeWeaponTrail : MonoBehaviour { }

public static class GooglePlayDownloader
{
	// No external storage on this machine: no expansion folder.
	public static string GetExpansionFilePath()
	{
		return null;
	}

	// No expansion folder, so no main OBB file.
	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}
}
