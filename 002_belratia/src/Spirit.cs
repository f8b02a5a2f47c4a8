using UnityEngine;

/// <summary>
/// A battle effect: an instance of a prefab that lives for a number of seconds of game time. It
/// dies when its time runs out, which destroys the instance, or when the instance is destroyed by
/// anything else; deadEvent is raised once either way.
/// </summary>
public class Spirit {
	public delegate void DeadEvent(Spirit spirit);
	public event DeadEvent deadEvent;

	public GameObject gameObject { get; private set; }

	/// <summary>
	/// Seconds lived since creation.
	/// </summary>
	protected float timer { get; private set; }

	float lifeTime;
	bool dead;

	public Spirit(GameObject prefab, float lifeTime) {
		gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		this.lifeTime = lifeTime;
	}

	/// <summary>
	/// Advances the spirit by deltaTime; false once it is dead.
	/// </summary>
	public bool Update(float deltaTime) {
		if (dead) {
			return false;
		}
		timer += deltaTime;
		if (gameObject != null) {
			OnUpdate(deltaTime);
		}
		if (gameObject != null && timer < lifeTime) {
			return true;
		}
		Kill();
		return false;
	}

	void Kill() {
		if (dead) {
			return;
		}
		dead = true;
		if (gameObject != null) {
			UnityEngine.Object.Destroy(gameObject);
		}
		if (deadEvent != null) {
			deadEvent(this);
		}
	}

	protected virtual void OnUpdate(float deltaTime) {
	}
}
