// Plain stand-in for the HUD Text add-on of NGUI (HUDText, UIFollowTarget): nothing is drawn, HUDText keeps what it was given.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public object value;
		public Color color;
		public float stay;
		public float time;
	}

	// Every text added, oldest first.
	public List<Entry> list = new List<Entry>();

	// Shows obj (a text or a number) in color, for stayDuration seconds before it fades.
	public void Add(object obj, Color c, float stayDuration)
	{
		Entry e = new Entry();
		e.value = obj;
		e.color = c;
		e.stay = stayDuration;
		e.time = Time.time;
		list.Add(e);
	}
}

public class UIFollowTarget : MonoBehaviour
{
	// The world object the widget stays over; there is no screen to project to. Only the code sets it.
	[HideInInspector] public Transform target;
}
