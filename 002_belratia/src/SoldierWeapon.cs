using UnityEngine;

public class SoldierWeapon : MonoBehaviour {

	public Transform bulletStart;

	public GameObject bulletPrefab;
	public GameObject damagePrefab;
	public float throwHeight = 5;

	SpiritSet spiritSet = new SpiritSet();

	void Start() {
		// Without a set start point, bullets leave from this object's own position.
		if (bulletStart == null) {
			bulletStart = transform;
		}
	}

	void Update() {
		spiritSet.Update();
	}

	public ThrowSpirit Fire(Transform _target, float timer) {
		if (bulletPrefab == null) {
			return null;
		}

		// The target's position is copied here, so the bullet does not follow a target that moves.
		ThrowSpirit ts = new ThrowSpirit(bulletStart.position, _target.position, throwHeight, timer, bulletPrefab, timer);
		spiritSet.Add(ts);
		return ts;
	}

	public void Hit(Transform _target) {
		if (damagePrefab == null) {
			return;
		}

		// The hit effect attaches to the target transform.
		AttachSpirit attachEffect = new AttachSpirit(_target, damagePrefab, float.MaxValue);
		spiritSet.Add(attachEffect);
	}
}
