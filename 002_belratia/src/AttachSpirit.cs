using UnityEngine;

/// <summary>
/// A spirit fixed to a transform: it sits at the transform's origin and moves with it, and dies
/// with it.
/// </summary>
public class AttachSpirit : Spirit {
	public AttachSpirit(Transform target, GameObject prefab, float lifeTime) : base(prefab, lifeTime) {
		gameObject.transform.parent = target;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
	}
}
