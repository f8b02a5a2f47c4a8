using System.Collections.Generic;

namespace cslib {

/// <summary>
/// Runs queued steps one after another: each Update starts the next step when none runs, updates
/// the running one and leaves it once it is finished.
/// </summary>
public class StepDriver {
	private Queue<Step> queue = new Queue<Step>();

	public Step current { get; private set; }

	/// <summary>
	/// The last step added that has not finished yet, or null when the driver is idle.
	/// </summary>
	public Step final { get; private set; }

	public void Add(Step step) {
		queue.Enqueue(step);
		final = step;
		step.DriveQueue();
	}

	/// <summary>
	/// Drops the running and the queued steps without leaving them.
	/// </summary>
	public void Clear() {
		queue.Clear();
		current = null;
		final = null;
	}

	public void Update(float deltaTime) {
		if(current == null) {
			if(queue.Count == 0) return;
			current = queue.Dequeue();
			current.timer = 0;
			current.DriveEnter();
		}
		current.timer += deltaTime;
		current.DriveUpdate(deltaTime);
		if(current != null && current.finished) {
			Step done = current;
			current = null;
			if(final == done) final = null;
			done.DriveLeave();
		}
	}
}

}
