using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The living spirits of one owner, advanced by the owner's Update; the dead are dropped.
/// </summary>
public class SpiritSet {
	List<Spirit> spirits = new List<Spirit>();

	public void Add(Spirit spirit) {
		spirits.Add(spirit);
	}

	public void Update() {
		// A copy, since a dead spirit's deadEvent may add new spirits.
		foreach (Spirit spirit in spirits.ToArray()) {
			if (!spirit.Update(Time.deltaTime)) {
				spirits.Remove(spirit);
			}
		}
	}
}
