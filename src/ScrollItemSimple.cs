/*
 * References to one scroll item's title label, image sprite and button.
 */
using System;
using UnityEngine;

public class ScrollItemSimple : MonoBehaviour
{
	public System.Object itemVO;

	public UILabel labelTitle;

	public UI2DSprite image2DSprite;

	public UIButton button;

	public delegate void EventHandler (ScrollItemSimple item);
}
