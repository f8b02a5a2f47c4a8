using UnityEngine;

/// <summary>
/// A spirit thrown from one point to another along an arc that rises height above the straight
/// line at half way. It lands after flyTime seconds and stays there for the rest of its life.
/// </summary>
public class ThrowSpirit : Spirit {
	Vector3 from;
	Vector3 to;
	float height;
	float flyTime;

	public ThrowSpirit(Vector3 from, Vector3 to, float height, float flyTime, GameObject prefab, float lifeTime) : base(prefab, lifeTime) {
		this.from = from;
		this.to = to;
		this.height = height;
		this.flyTime = flyTime;
		gameObject.transform.position = from;
	}

	protected override void OnUpdate(float deltaTime) {
		float t = flyTime > 0 ? Mathf.Clamp01(timer / flyTime) : 1f;
		// 4t(1-t) is 0 at both ends and 1 at half way.
		gameObject.transform.position = Vector3.Lerp(from, to, t) + Vector3.up * (height * 4f * t * (1f - t));
	}
}
