// Plain stand-in for NGUI's helpers (NGUITools, NGUIMath, NGUIDebug, IgnoreTimeScale, BetterList<T>).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			t.GetChild(i).gameObject.SetActive(state);
	}

	// A copy of prefab under parent, at the parent's origin, with the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Takes a game object out of its parent at once, then destroys it.
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		if (obj is GameObject)
			((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	// The first T on go or on one of its ancestors, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0)
				return found[0];
		}
		return null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			SetLayer(t.GetChild(i).gameObject, layer);
	}
}

public static class NGUIMath
{
	// Decays velocity by strength over deltaTime and returns the distance it covers meanwhile.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime <= 0f || strength <= 0f)
			return Vector3.zero;
		float keep = (float)System.Math.Exp(-strength * deltaTime);
		Vector3 offset = velocity * ((1f - keep) / strength);
		velocity = velocity * keep;
		return offset;
	}
}

public static class NGUIDebug
{
	public static void Log(string text)
	{
		Debug.Log(text);
	}
}

public class IgnoreTimeScale : MonoBehaviour
{
	float mTime = -1f;

	// Real seconds since the previous call (0 on the first), whatever the time scale.
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mTime < 0f || now < mTime ? 0f : now - mTime;
		mTime = now;
		return delta;
	}
}

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public void Add(T item)
	{
		if (size == buffer.Length)
			System.Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i)
			yield return buffer[i];
	}
}
