// Stand-in for NGUI (Tasharen Entertainment's UI library): NGUITools.AddChild and EventDelegate.
using System;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Copies the prefab under the parent at its origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

/// <summary>A callback that a tween calls when it ends.</summary>
public class EventDelegate
{
	Action callback;

	public EventDelegate(Action callback) { this.callback = callback; }

	public void Execute() { callback(); }
}
