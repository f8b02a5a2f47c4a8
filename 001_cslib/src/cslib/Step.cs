namespace cslib {

/// <summary>
/// One step run by a StepDriver: OnQueue when added, OnEnter when it starts, OnUpdate each driver
/// update until it sets finished, then OnLeave.
/// </summary>
public class Step {
	public bool finished { get; protected set; }

	/// <summary>
	/// Seconds since the step started.
	/// </summary>
	public float timer { get; internal set; }

	internal void DriveQueue() {
		OnQueue();
	}

	internal void DriveEnter() {
		OnEnter();
	}

	internal void DriveLeave() {
		OnLeave();
	}

	internal void DriveUpdate(float deltaTime) {
		OnUpdate(deltaTime);
	}

	protected virtual void OnQueue() {
	}

	protected virtual void OnEnter() {
	}

	protected virtual void OnLeave() {
	}

	protected virtual void OnUpdate(float deltaTime) {
	}
}

}
