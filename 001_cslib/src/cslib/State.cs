namespace cslib {

/// <summary>
/// A state run by a StateDriver: OnQueue when a switch to it is asked for, OnEnter/OnLeave when the
/// driver switches, OnUpdate every driver update while it is current.
/// </summary>
public class State {
	public int key { get; internal set; }

	/// <summary>
	/// Seconds spent in the state since it was entered.
	/// </summary>
	public float timer { get; internal set; }

	internal void DriveQueue() {
		OnQueue();
	}

	internal void DriveEnter(State prev) {
		OnEnter(prev);
	}

	internal void DriveLeave(State next) {
		OnLeave(next);
	}

	internal void DriveUpdate(float deltaTime) {
		OnUpdate(deltaTime);
	}

	protected virtual void OnQueue() {
	}

	protected virtual void OnEnter(State prev) {
	}

	protected virtual void OnLeave(State next) {
	}

	protected virtual void OnUpdate(float deltaTime) {
	}
}

}
