using UnityEngine;

/// <summary>
/// Put on each item of a ContentItemsController by the controller itself; hands NGUI's drag
/// messages on to it.
/// </summary>
public class ScrollItemDrag : MonoBehaviour {

	[HideInInspector]
	public ContentItemsController controller;
	[HideInInspector]
	public ScrollItemSimple item;
	[HideInInspector]
	public bool isDragging;

	void OnDragStart () {
		if (controller != null) {
			controller.onItemDragStart (this);
		}
	}

	void OnDragEnd () {
		if (controller != null) {
			controller.onItemDragEnd (this);
		}
	}
}
