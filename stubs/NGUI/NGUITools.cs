// Stand-in for NGUI (Tasharen Entertainment): NGUITools, UIRoot and UICamera, the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Marks the top of an NGUI hierarchy.</summary>
public class UIRoot : MonoBehaviour { }

/// <summary>NGUI's input camera. The host sets hoveredObject to the object under the finger, as NGUI's raycast would.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}

public static class NGUITools
{
	/// <summary>The topmost ancestor (or the object itself) that has a UIRoot; without one, the topmost ancestor.</summary>
	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) return null;
		Transform top = go.transform, withRoot = null;
		for (Transform t = go.transform; t != null; t = t.parent) {
			top = t;
			if (t.GetComponent<UIRoot>() != null) withRoot = t;
		}
		return (withRoot != null ? withRoot : top).gameObject;
	}

	/// <summary>Destroys every child; they are taken off the parent at once, so a Reposition right after no longer sees them.</summary>
	public static void DestroyChildren(this Transform t)
	{
		if (t == null) return;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i));
		foreach (Transform child in children) {
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>The corners of what the camera sees: bottom-left, top-left, top-right, bottom-right. An orthographic
	/// view is the same at any depth; a perspective one is cut at the plane z = 0 (the camera's distance to it).</summary>
	public static Vector3[] GetWorldCorners(Camera cam)
	{
		float depth = cam.orthographic ? 0f : Mathf.Abs(cam.transform.position.z);
		return new Vector3[] {
			cam.ViewportToWorldPoint(new Vector3(0f, 0f, depth)),
			cam.ViewportToWorldPoint(new Vector3(0f, 1f, depth)),
			cam.ViewportToWorldPoint(new Vector3(1f, 1f, depth)),
			cam.ViewportToWorldPoint(new Vector3(1f, 0f, depth)),
		};
	}

	internal static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	internal static List<Transform> ActiveChildren(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	/// <summary>Where `t` sits in the local space of its ancestor (position and scale; NGUI lists are not rotated).</summary>
	internal static Vector3 PointIn(Transform t, Transform ancestor)
	{
		Vector3 p = Vector3.zero;
		for (Transform c = t; c != null; c = c.parent) {
			if (c == ancestor) return p;
			Vector3 s = c.localScale;
			p = c.localPosition + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		return p;
	}
}
