// Stand-in for NGUI (Tasharen Entertainment): the widgets this game calls, holding their state for the host to show.
// No drawing: a widget keeps its alpha, colour, size, text, sprite and fill; anchors only keep their target.
using System;
using UnityEngine;

/// <summary>Base of widgets and panels: the left and right anchors and an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public AnchorPoint() { }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
}

/// <summary>A rectangle with a colour; alpha is the colour's alpha, kept per widget.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Math.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Math.Max(value, 2); } }
}

/// <summary>A widget that shows a Unity Sprite, possibly partly filled.</summary>
public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;
	[SerializeField] float mFillAmount = 1f;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	/// <summary>Sizes the widget to its sprite's pixels.</summary>
	public void MakePixelPerfect()
	{
		if (mSprite == null) return;
		Rect r = mSprite.rect;
		width = Mathf.RoundToInt(r.width);
		height = Mathf.RoundToInt(r.height);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

/// <summary>A panel: the alpha of everything under it and, for a scroll view, the offset of its clip region.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}
