/*
 * Base class for room sections. Its virtual hooks for using and dragging items, pressing the bip,
 * overlay windows and showing or hiding have empty bodies, and subclasses override the ones they
 * need. By default onShow and toHide report success straight away. It also handles the section
 * icon, which is shown at full opacity and then fades out.
 */
using UnityEngine;
using DG.Tweening;

public class RoomBase : MonoBehaviour {

	public TempController baseController;
	public RoomItemToggleGroup objectsButtonsGroup;
	
	public SpriteRenderer icoSectionSprite;
	Transform icoSectionTransformCache;
	/// <summary>
	/// The running fade tween. It is killed before a new show or a forced close so an older
	/// OnComplete cannot hide a freshly shown icon.
	/// </summary>
	Tweener icoTweenAlpha;

	public AudioClip audioBaseBackground;
	public AudioClip audioDropItem;

	private Transform cachedTransform;
	public new Transform transform {
		get {
			if (cachedTransform == null) {
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public virtual void updateRoomsItems(){
	}

	public virtual void useObject(ShopItemVOBase itemVO){
	}

	public virtual void initDragObject(ShopItemVOBase itemVO){
	}

	public virtual void finishDragObject (ShopItemVOBase itemVO){
	}

	public virtual void autoOpenRoomItem(int pos = 0){
	}

	public virtual void onDownBip(){

	}

	public virtual void onReleaseBip(){

	}

	public virtual void openWindowOverRoom(){
	}

	public virtual void closeWindowOverRoom(){
	}

	/// <summary>
	/// Passes a null preload callback, so a subclass that overrides the two-argument version also
	/// covers this call.
	/// </summary>
	public virtual void onShow(System.Action<bool> callback){
		onShow(null, callback);
	}
	public virtual void onShow(System.Action<bool> preloadCallback, System.Action<bool> callback){
		if (preloadCallback != null) {
			preloadCallback(true);
		}
		if (callback != null) {
			callback(true);
		}
	}

	public virtual void toHide(System.Action<bool> callback){
		if (callback != null) {
			callback(true);
		}
	}

	/// <summary>
	/// Resets alpha to 1 and shows the icon. With autoClose, the icon waits 0.4 s, fades over 1.5 s
	/// and is then deactivated.
	/// </summary>
	public void showIco(bool autoClose = true){
		if (icoSectionSprite != null) {
			if(icoSectionTransformCache==null){
				icoSectionTransformCache = icoSectionSprite.transform;
			}
			if(icoTweenAlpha!=null){
				icoTweenAlpha.Kill();
			}
			icoSectionTransformCache.gameObject.SetActive(true);
			Color newColor = icoSectionSprite.color;
			newColor.a = 1;
			icoSectionSprite.color = newColor;
			if(autoClose){
				hideIco();
			}
		}
	}
	public void hideIco() {
		// The fade starts only if the icon is active in the hierarchy.
		if(!icoSectionSprite.gameObject.activeInHierarchy){
			return;
		}
		icoTweenAlpha = icoSectionSprite.DOFade(0, 1.5f).SetDelay(0.4f).OnComplete(delegate{
			icoSectionSprite.gameObject.SetActive(false);
		});
	}

	public void forceCloseIco(){
		if (icoSectionSprite != null) {
			if(icoTweenAlpha!=null){
				icoTweenAlpha.Kill();
			}
			icoSectionSprite.gameObject.SetActive(false);
		}
	}

}
