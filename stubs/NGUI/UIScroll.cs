// Stand-in for NGUI (Tasharen Entertainment): the grid, scroll view and centring this game's paged lists use.
// Scroll model, as in NGUI: the scroll view object carries a UIPanel; scrolling moves the object and shifts the
// panel's clipOffset the other way, so the clip region stays put and clipOffset is the view's centre in panel space.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in one row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		int x = 0;
		foreach (Transform child in NGUITools.ActiveChildren(transform)) {
			child.localPosition = new Vector3(cellWidth * x, 0f, child.localPosition.z);
			x++;
		}
	}

	/// <summary>Scrolls the enclosing scroll view back if its centre lies outside the row of children.</summary>
	public void ConstrainWithinPanel()
	{
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(transform.parent);
		List<Transform> children = NGUITools.ActiveChildren(transform);
		if (view == null || view.panel == null || children.Count == 0) return;
		float min = float.MaxValue, max = float.MinValue;
		foreach (Transform child in children) {
			float x = NGUITools.PointIn(child, view.transform).x;
			min = Math.Min(min, x); max = Math.Max(max, x);
		}
		float center = view.panel.clipOffset.x;
		float clamped = Math.Max(min, Math.Min(max, center));
		if (clamped != center) view.MoveRelative(new Vector3(center - clamped, 0f, 0f));
	}
}

/// <summary>A scrolled list: its UIPanel clips, moving it scrolls. It can also glide to a position (spring).</summary>
public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;
	bool mSpringing;
	Vector3 mSpringTarget;
	float mSpringStrength;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// <summary>Moves the content by `delta` (the panel's clip region stays where it is on screen).</summary>
	internal void MoveRelative(Vector3 delta)
	{
		transform.localPosition = transform.localPosition + delta;
		if (panel != null) {
			Vector2 co = panel.clipOffset;
			co.x -= delta.x; co.y -= delta.y;
			panel.clipOffset = co;
		}
	}

	/// <summary>Scrolls back to the start: no clip offset left.</summary>
	public void ResetPosition()
	{
		mSpringing = false;
		if (panel == null) return;
		Vector2 co = panel.clipOffset;
		MoveRelative(new Vector3(co.x, co.y, 0f));
	}

	/// <summary>NGUI re-places the scroll bars here; this list has none, so there is nothing to update.</summary>
	public void UpdatePosition() { }

	internal void SpringTo(Vector3 localPosition, float strength)
	{
		mSpringTarget = localPosition;
		mSpringStrength = strength <= 0f ? 8f : strength;
		mSpringing = true;
	}

	void Update()
	{
		if (!mSpringing) return;
		Vector3 pos = transform.localPosition;
		Vector3 rest = mSpringTarget - pos;
		float f = 1f - (float)Math.Exp(-mSpringStrength * Time.deltaTime);
		Vector3 step = rest * f;
		if (rest.magnitude < 0.5f || step.magnitude < 0.001f) { step = rest; mSpringing = false; }
		MoveRelative(step);
	}
}

/// <summary>Centres the scroll view on one of its children (gliding there).</summary>
public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target, float springStrength = 8f)
	{
		if (target == null) return;
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(transform);
		if (view == null || view.panel == null) return;
		Vector3 p = NGUITools.PointIn(target, view.transform);
		Vector2 co = view.panel.clipOffset;
		// The view's centre (clipOffset) has to reach the child's point: move the content by the difference
		// (sideways only: the game's lists are horizontal pages).
		Vector3 delta = new Vector3(co.x - p.x, 0f, 0f);
		view.SpringTo(view.transform.localPosition + delta, springStrength);
	}
}
