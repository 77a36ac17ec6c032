/*
 * Keeps at most one RoomItemToggle open and pops the group in with a scale tween each time it is
 * enabled. It also dims and blocks every toggle's content list, and refreshes the open toggle's
 * scroll on request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class RoomItemToggleGroup : MonoBehaviour {

	public List<RoomItemToggle> lis;
	public TempController baseController;
	[HideInInspector]
	public RoomItemToggle roomItemSelected;

	public delegate void EventHandler(ShopItemVOBase itemVO);
	public event EventHandler callbackToUse;

	void Start() {
		
	}

	/// <summary>
	/// The scale is reset to 1 first, so the From tween always grows from 0 to 1, after 0.1 s with
	/// OutBack.
	/// </summary>
	void OnEnable(){
		transform.localScale = new Vector3 (1,1,1);
		transform.DOScale ( 0, 0.4f ).From().SetDelay(0.1f).SetEase( Ease.OutBack );
	}
	void OnDisable(){
		
	}

	public void updateLists()
	{
		Debug.Log ("Update Lists");

		if (roomItemSelected != null) {
			roomItemSelected.contentItemsController.updateScrollItems ();
		}
	}

	/// <summary>
	/// Sets isBlock and half alpha on each toggle's content; unblockTouches restores alpha 1.
	/// </summary>
	public void blockTouches(){
		foreach( RoomItemToggle li in lis){
			li.contentItemsController.isBlock = true;
			li.contentItemsController.GetComponent<UIWidget> ().alpha = 0.5f;
		}
	}

	public void unblockTouches(){
		foreach( RoomItemToggle li in lis){
			li.contentItemsController.isBlock = false;
			li.contentItemsController.GetComponent<UIWidget> ().alpha = 1f;
		}
	}

	/// <summary>
	/// Presses are ignored while baseController.blockTouches is set.
	/// </summary>
	public void selectItem(RoomItemToggle lt) {
		if( baseController.blockTouches ){
			return;
		}
		foreach(RoomItemToggle li in lis) {
			if (li==lt) {
			} else {
				li.hide();
			}
		}
		// The loop skips lt, so its isSelected is unchanged and a second press on the open toggle
		// closes it.
		if(lt.isSelected) {
			lt.hide();
		} else {
			lt.show();
		}
	}

	public void unselectAll() {
		foreach(RoomItemToggle li in lis) {
			li.hide();
		}
	}
}
