// Plain stand-in for NGUI's layout and scrolling (UIGrid with the project's SortByCustom hook, UIDraggablePanel, SpringPanel): they place the children's transforms; nothing is drawn or clipped.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// The project's hook: reorders the list that Reposition has sorted by name.
	public System.Action<List<Transform>> SortByCustom;

	void Start()
	{
		Reposition();
	}

	// Orders the active children by name (then by SortByCustom) and lays them out in cells, maxPerLine to a line (0: one line).
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		if (SortByCustom != null)
			SortByCustom(list);

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	Vector2 mDragAmount = Vector2.zero;

	// Scrolls to the start.
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	// Keeps the relative scroll position (0 to 1 on each axis); there is no content to clip.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(x < 0f ? 0f : (x > 1f ? 1f : x), y < 0f ? 0f : (y > 1f ? 1f : y));
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	// Springs the object's local position to pos, at the given strength, over the next frames.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 pos = transform.localPosition;
		pos = pos + (target - pos) * k;
		if ((target - pos).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
