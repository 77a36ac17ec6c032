using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room's bar of owned items: one ScrollItemSimple per item, copied from templateItem under the
/// grid. Dragging an item fires callbackOnInitDrag; dropping it on the pet fires callbackToUse; the
/// end of a started drag always fires callbackOnFinishDrag. Nothing starts while isBlock is set.
/// Its object carries a UIWidget (RoomItemToggleGroup dims it).
/// </summary>
public class ContentItemsController : MonoBehaviour {

	public delegate void EventHandler(ShopItemVOBase itemVO, Vector3 pos);
	public event EventHandler callbackToUse;
	public event EventHandler callbackOnInitDrag;
	public event EventHandler callbackOnFinishDrag;

	// Set by the inspector
	public ScrollItemSimple templateItem;
	public UIGrid grid;

	[HideInInspector]
	public RoomItemToggle _delegate;
	[HideInInspector]
	public bool isBlock;

	private List<ShopItemVOBase> arrayItemsVO;
	private List<ScrollItemSimple> arrayItemsScroll = new List<ScrollItemSimple> ();
	private int pageScroll;

	// Icons asked for while this object is inactive load when it is enabled.
	private List<ScrollItemSimple> pendingIcons = new List<ScrollItemSimple> ();

	void OnEnable () {
		foreach (ScrollItemSimple item in pendingIcons) {
			launchLoadIcon (item);
		}
		pendingIcons.Clear ();
	}

	/// <summary>
	/// Rebuilds the bar from the owned items. keepPage keeps the centred item; otherwise posDirect
	/// is the index of the item to centre.
	/// </summary>
	public void generateScrollByShopItemVO(List<ShopItemVOBase> arrayItemsVO, bool keepPage, int posDirect = 0) {
		removeAllItems ();
		this.arrayItemsVO = arrayItemsVO;
		if (!keepPage) {
			pageScroll = posDirect;
		}
		if (arrayItemsVO == null) {
			return;
		}

		foreach (ShopItemVOBase itemVO in arrayItemsVO) {
			// Used-up consumables are not shown.
			if (itemVO.consumable && itemVO.count <= 0) {
				continue;
			}
			Transform itemGO = Instantiate (templateItem.transform);
			itemGO.parent = grid.transform;
			itemGO.localScale = new Vector3 (1, 1, 0);
			itemGO.gameObject.name = "item_" + itemVO.id;
			itemGO.gameObject.SetActive (true);

			ScrollItemSimple item = itemGO.GetComponent<ScrollItemSimple> ();
			item.itemVO = itemVO;

			ScrollItemDrag drag = itemGO.GetComponent<ScrollItemDrag> ();
			if (drag == null) {
				drag = itemGO.gameObject.AddComponent<ScrollItemDrag> ();
			}
			drag.controller = this;
			drag.item = item;

			if (gameObject.activeInHierarchy) {
				launchLoadIcon (item);
			} else {
				pendingIcons.Add (item);
			}
			arrayItemsScroll.Add (item);
		}
		updateCounts ();

		// The page can not go past the last item.
		if (pageScroll > arrayItemsScroll.Count - 1) {
			pageScroll = arrayItemsScroll.Count - 1;
		}
		if (pageScroll < 0) {
			pageScroll = 0;
		}

		grid.Reposition ();
		// Shifts the grid by whole cells so the page's item sits where the first one was.
		Vector3 gridPos = grid.transform.localPosition;
		gridPos.x = -pageScroll * grid.cellWidth;
		grid.transform.localPosition = gridPos;
	}

	void launchLoadIcon(ScrollItemSimple item) {
		if (item == null || item.image2DSprite == null) {
			return;
		}
		ShopItemVOBase itemVO = item.itemVO as ShopItemVOBase;
		StartCoroutine (LoaderAsyncSprites2D.loadAsyncImage (item.image2DSprite, itemVO.icoSrc));
	}

	public void removeAllItems() {
		// Detached first, so a rebuild in the same frame does not lay out the old items.
		foreach (ScrollItemSimple item in arrayItemsScroll) {
			if (item != null) {
				item.gameObject.SetActive (false);
				item.transform.parent = null;
				Destroy (item.gameObject);
			}
		}
		arrayItemsScroll.Clear ();
		pendingIcons.Clear ();
	}

	/// <summary>
	/// Consumables show their count ("3x"); other items show no count.
	/// </summary>
	public void updateCounts() {
		foreach (ScrollItemSimple item in arrayItemsScroll) {
			ShopItemVOBase itemVO = item.itemVO as ShopItemVOBase;
			if (item.labelTitle == null || itemVO == null) {
				continue;
			}
			if (itemVO.consumable) {
				item.labelTitle.gameObject.SetActive (true);
				item.labelTitle.text = itemVO.count + "x";
			} else {
				item.labelTitle.text = "";
				item.labelTitle.gameObject.SetActive (false);
			}
		}
	}

	public void updateScrollItems() {
		generateScrollByShopItemVO (arrayItemsVO, true);
	}

	// DRAG (from ScrollItemDrag)

	public void onItemDragStart(ScrollItemDrag drag) {
		if (isBlock) {
			return;
		}
		drag.isDragging = true;
		if (callbackOnInitDrag != null) {
			callbackOnInitDrag (drag.item.itemVO as ShopItemVOBase, drag.transform.position);
		}
	}

	/// <summary>
	/// Uses the item when it is dropped on the pet (the hovered object or one of its parents holds
	/// the BipDynamicController), then always ends the drag that was started.
	/// </summary>
	public void onItemDragEnd(ScrollItemDrag drag) {
		if (!drag.isDragging) {
			return;
		}
		drag.isDragging = false;
		ShopItemVOBase itemVO = drag.item.itemVO as ShopItemVOBase;
		GameObject hovered = UICamera.hoveredObject;
		if (!isBlock && isPet (hovered)) {
			if (callbackToUse != null) {
				callbackToUse (itemVO, hovered.transform.position);
			}
		}
		if (callbackOnFinishDrag != null) {
			callbackOnFinishDrag (itemVO, drag.transform.position);
		}
	}

	bool isPet(GameObject go) {
		if (go == null) {
			return false;
		}
		Transform t = go.transform;
		while (t != null) {
			if (t.GetComponent<BipDynamicController> () != null) {
				return true;
			}
			t = t.parent;
		}
		return false;
	}
}
