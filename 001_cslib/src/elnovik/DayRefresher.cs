/*
 * Calls Refresh once a day at hourPoint, and also at Start if a boundary has passed since
 * saveTime. Update must be polled after Start.
 */
using System;

namespace elnovik {

public abstract class DayRefresher {
	public DateTime lastTime;
	private DateTime nextTime;
	private int hourPoint;

	protected abstract void Refresh();

	public void Start(DateTime saveTime, int _hourPoint) {
		hourPoint = _hourPoint;
		RecalcTime();
		if((DateTime.Now - saveTime).TotalHours >= 24 || lastTime >= saveTime) {
			Refresh();
		}
	}

	public virtual void Update() {
		if(DateTime.Now >= nextTime) {
			RecalcTime();
			Refresh();
		}
	}

	private void RecalcTime() {
		DateTime dt = DateTime.Now;
		DateTime t4 = new DateTime(dt.Year, dt.Month, dt.Day, hourPoint, 0, 0);
		TimeSpan a24 = new TimeSpan(24, 0, 0);
		// With hour 4 at 10:00, last is today at 04:00 and next is tomorrow at 04:00.
		lastTime = t4 >= dt ? t4 - a24 : t4;
		nextTime = t4 <= dt ? t4 + a24 : t4;
	}
}

}
