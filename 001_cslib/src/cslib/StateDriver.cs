using System.Collections.Generic;

namespace cslib {

/// <summary>
/// Holds states by key and switches between them. Switch only queues the target (and calls its
/// OnQueue); the next Update leaves the current state and enters each queued one in order.
/// A key may hold null, a state that does nothing.
/// </summary>
public class StateDriver {
	private Dictionary<int, State> states = new Dictionary<int, State>();
	private Queue<int> queue = new Queue<int>();

	public State current { get; private set; }

	/// <summary>
	/// The state the driver ends in once the queue is run: the last one queued, else the current.
	/// </summary>
	public State final { get; private set; }

	public void Set(int key, State state) {
		states[key] = state;
		if(state != null) state.key = key;
	}

	public State Get(int key) {
		State state;
		return states.TryGetValue(key, out state) ? state : null;
	}

	public void Switch(int key) {
		queue.Enqueue(key);
		final = Get(key);
		if(final != null) final.DriveQueue();
	}

	public void Update(float deltaTime) {
		while(queue.Count > 0) {
			State prev = current;
			State next = Get(queue.Dequeue());
			if(prev != null) prev.DriveLeave(next);
			current = next;
			if(next != null) {
				next.timer = 0;
				next.DriveEnter(prev);
			}
		}
		if(current != null) {
			current.timer += deltaTime;
			current.DriveUpdate(deltaTime);
		}
	}
}

}
