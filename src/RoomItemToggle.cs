/*
 * A selectable tab that fills a shared ContentItemsController with its own shop items and relays
 * that list's use and drag events to the group's active room. Selection always goes through
 * RoomItemToggleGroup.selectItem, which hides every other toggle before showing or hiding this
 * one. show subscribes the three callbacks, swaps the selected and normal button objects, opens
 * the content and starts a looping hand hint. hide undoes each of these steps. Once the user drags
 * an item from a non-shower toggle, a saved user flag stops the base hint from being shown again.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class RoomItemToggle : MonoBehaviour {
	public GameObject contentToShow;
	public RoomItemToggleGroup group;
	public GameObject buttonSelected;
	public GameObject buttonNormal;

	public ParticleSystem particleExplosion;
	public GameObject particleExplosionV2;

	private Animator particleExplosionAnimator;
	public UIButton buttonNormalButton;

	public object data;

	public ContentItemsController contentItemsController;

	[HideInInspector]
	public UIButton button;
	[HideInInspector]
	public bool isSelected;

	public UI2DSprite handSprite;
	Sequence sequenceHand; 

	public bool isTutorialShower;

	/// <summary>
	/// particleExplosionV2 must be assigned, since its Animator is looked up here and later used by
	/// onUseObject. The hide call is harmless before any show, because removing a handler that was
	/// never added does nothing.
	/// </summary>
	void Start() {
		particleExplosionAnimator = particleExplosionV2.GetComponent<Animator> ();
		button = GetComponent<UIButton>();
		contentToShow.SetActive(false);
		hide();
	}
	/// <summary>
	/// Hiding on disable drops the callbacks and stops the hand sequence, so neither outlives the
	/// disabled object.
	/// </summary>
	void OnDisable(){
		this.hide ();
	}

	void Awake () {
		
	}

	/// <summary>
	/// Presses go through the group so it can close the other toggles and honour its touch block.
	/// </summary>
	public void onPress() {
		toggle();
	}

	private void toggle() {
		group.selectItem(this);
	}

	/// <summary>
	/// withoutCount and withCount only flip isEnabled on the normal button's UIButton.
	/// </summary>
	public void withoutCount() {
		buttonNormalButton.isEnabled = false;
	}

	public void withCount() {
		buttonNormalButton.isEnabled = true;
	}

	/// <summary>
	/// posDirect is passed straight to generateScrollByShopItemVO. data is cast with as, so data
	/// that is not a List&lt;ShopItemVOBase&gt; reaches it as null.
	/// </summary>
	public void show(int posDirect = 0)
	{
		// Handlers are added with +=, so a toggle that is already shown is hidden first and each
		// handler is held once.
		if (isSelected) hide ();
		contentItemsController._delegate = this;
		contentItemsController.generateScrollByShopItemVO (data as List<ShopItemVOBase>, false, posDirect);
		contentItemsController.callbackToUse += onUseObject;
		contentItemsController.callbackOnInitDrag += onInitDrag;
		contentItemsController.callbackOnFinishDrag += onFinishDrag;
		// The group keeps this reference so that updateLists can refresh this toggle's scroll.
		group.roomItemSelected = this;
		isSelected = true;
		buttonSelected.SetActive (true);
		buttonNormal.SetActive (false);
		contentToShow.SetActive (true);
		this.showHandTutorial ();
	}

	/// <summary>
	/// hide sets group.roomItemSelected to null whichever toggle is selected. For that reason
	/// selectItem hides the other toggles first and shows the chosen one last.
	/// </summary>
	public void hide()
	{
		contentItemsController.removeAllItems ();
		
		contentItemsController.callbackToUse -= onUseObject;
		contentItemsController.callbackOnInitDrag -= onInitDrag;
		contentItemsController.callbackOnFinishDrag -= onFinishDrag;
		group.roomItemSelected = null;
		isSelected = false;
		buttonSelected.SetActive (false);
		buttonNormal.SetActive (true);
		contentToShow.SetActive (false);
		hideHandTutorial ();
	}


	/// <summary>
	/// The two hint variants are chosen by isTutorialShower, and each is skipped once its flag is
	/// set in the user data. Both start the hand at the toggle's x + 135 and y -715. For a toggle
	/// at x 100, the shower hand starts at (235,-715) and follows a Catmull-Rom path through
	/// (385,-115), (235,185) and (-15,285) over 3.5 s.
	/// </summary>
	public void showHandTutorial(){

		if (handSprite != null) {
			if (isTutorialShower) {
				if (UserProxy.GetInstance ().userVO.isShowTutorialDragShowers) {
					return;
				}
				handSprite.gameObject.SetActive (true);
				Vector3 initPos = handSprite.transform.localPosition;
				initPos.x = transform.localPosition.x + 135;
				initPos.y = -715;

				handSprite.transform.localPosition = initPos;
				Vector3 finPos = handSprite.transform.localPosition;	
				Vector3[] path = new Vector3[]{
					new Vector3 (finPos.x + 150, finPos.y + 600),
					new Vector3 (finPos.x, finPos.y + 900),
					new Vector3 (finPos.x - 250, finPos.y + 1000)
				};
				// The getter returns a constant 0, so every loop fades the hand in from fully
				// transparent whatever its current alpha is.
				handSprite.alpha = 0f;
				sequenceHand = DOTween.Sequence ();
				sequenceHand.Append ( 
					DOTween.To(
						() => { return 0f; }
						,(float alpha) => {handSprite.alpha = alpha;}
						,1f, 0.5f));
				sequenceHand.Append( handSprite.transform.DOLocalPath(path, 3.5f, PathType.CatmullRom, PathMode.Full3D ).SetEase(Ease.Linear) );
				sequenceHand.Append ( 
					DOTween.To(
						() => { return 1f; }
						,(float alpha) => {handSprite.alpha = alpha;}
						,0f, 0.2f));
				// The whole sequence of fade in, move and fade out replays 10 times in all.
				sequenceHand.SetLoops(10);
			}else{
				// The base variant moves the hand straight up by 250 in 1.5 s, for example from
				// (235,-715) to (235,-465).
				if (UserProxy.GetInstance ().userVO.isShowTutorialDragBase) {
					return;
				}
				handSprite.gameObject.SetActive (true);
				Vector3 initPos = handSprite.transform.localPosition;
				initPos.x = transform.localPosition.x + 135;
				initPos.y = -715;

				handSprite.transform.localPosition = initPos;
				Vector3 finPos = handSprite.transform.localPosition;	
				finPos.x = finPos.x;
				finPos.y = finPos.y + 250;
				handSprite.alpha = 0f;
				sequenceHand = DOTween.Sequence ();
				sequenceHand.Append ( 
					DOTween.To(
						() => { return 0f; }
				,(float alpha) => {handSprite.alpha = alpha;}
				,1f, 0.5f));
				sequenceHand.Append( handSprite.transform.DOLocalMove( finPos, 1.5f ));
				sequenceHand.Append ( 
					DOTween.To(
						() => { return 1f; }
				,(float alpha) => {handSprite.alpha = alpha;}
				,0f, 0.2f));
				sequenceHand.SetLoops(10);
			}
		}
	}

	/// <summary>
	/// Complete sends the sequence to its end before the reference is dropped and the sprite is
	/// deactivated.
	/// </summary>
	public void hideHandTutorial(){
		if( sequenceHand != null){
			sequenceHand.Complete ();
		}
		sequenceHand = null;
		if (handSprite != null) {
			handSprite.gameObject.SetActive (false);
		}
		
	}

	/// <summary>
	/// When the used item's count reaches 0, the whole scroll is rebuilt with the second argument
	/// true. Otherwise only the counts are refreshed. The explosion is then placed at pos.
	/// </summary>
	private void onUseObject(ShopItemVOBase itemVO, Vector3 pos) {
		group.baseController.activeRoom.useObject (itemVO);
		if (itemVO.count == 0) {

			
			contentItemsController.generateScrollByShopItemVO (data as List<ShopItemVOBase>, true);
		} else {
			contentItemsController.updateCounts();
		}
		particleExplosionV2.SetActive (true);
		particleExplosionAnimator.Play ("explosion_animation");
		particleExplosionV2.transform.localPosition = pos;
	}

	/// <summary>
	/// Only a drag from a non-shower toggle sets and saves isShowTutorialDragBase, which makes
	/// showHandTutorial skip the base hint from then on.
	/// </summary>
	private void onInitDrag(ShopItemVOBase itemVO, Vector3 pos) {
		Debug.Log("Estamos COMENZANDO A DRAGUEAR EL ITEM " + itemVO.name);
			
				group.baseController.activeRoom.initDragObject(itemVO);

				if (!this.isTutorialShower) {
					if (!UserProxy.GetInstance ().userVO.isShowTutorialDragBase) {
						UserProxy.GetInstance ().userVO.isShowTutorialDragBase = true;
						UserProxy.GetInstance ().saveUserVO ();
					}
				}
				this.hideHandTutorial ();
		
			
	}

	/// <summary>
	/// The end of a drag is only forwarded to the active room.
	/// </summary>
	private void onFinishDrag(ShopItemVOBase itemVO, Vector3 pos) {
		Debug.Log("Estamos FINALIZANDO DE DRAGUEAR EL ITEM " + itemVO.name + " en POSICIÖN " + pos.y);
		
			
				group.baseController.activeRoom.finishDragObject(itemVO);
			
			
	}
}
