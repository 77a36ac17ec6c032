/*
 * Runs the level-up popup: the bip dances to level-up music, the new level number pops in, any
 * shop items unlocked at this level scroll across the screen, and the level's coin reward is paid
 * through the bubble points widget. Start schedules all of this as tweens and delegates. The level
 * label's exit tween ends about 10.9 seconds in (0.3 + 0.7 + 9.5 + 0.4); it restores the bip's
 * earlier animation, destroys the popup and raises callbackOnExit. bipController and
 * headerUserModuleController are set from code and must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PopupUploadLevel : MonoBehaviour {

	public delegate void EventHandler();
	/// <summary>
	/// Raised by exitPopup after the popup's GameObject has been queued for destruction.
	/// </summary>
	public event EventHandler callbackOnExit;

	public UILabel labelLevel;
	public ConfetiController confetiController;

	public Transform contentGrid;
	public Transform templateItemGrid;

	public AudioClip soundUnlock;
	public AudioClip soundBubbles;

	public FinalBubblePoints finalBubblePoints;

	[HideInInspector]
	public BipDynamicController bipController;
	[HideInInspector]
	public HeaderUserModuleController headerUserModuleController;

	/// <summary>
	/// Item controllers in left-to-right order; the position of the last one decides how far the
	/// grid scrolls.
	/// </summary>
	private List<ItemUnblockUploadLevel> arrayItemsScroll;
	
	private Transform cachedTransform;
	/// <summary>
	/// Hides Component.transform and looks the Transform up only once, on first use.
	/// </summary>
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
		// Saved before the dance starts so the label's exit tween can put the bip back on the
		// animation it had before.
		string prevAnimationPrefabName = bipController.prevAnimationPrefabName;
		bool prevAnimationIsLoop = bipController.prevAnimationIsLoop;
		bipController.activateAnimByPrefab(CommonConstants.kAnimationDance2, false);
		SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCLevelUP, 1f, false, false, 0f);

		// Visible
		this.gameObject.SetActive(true);

		// Level
		labelLevel.text = "LEVEL "+UserProxy.GetInstance().userVO.level.ToString("00");
		labelLevel.transform.localScale = new Vector3 (1f, 1f, 1f);
		// From() makes the label grow from scale 0 to the scale of 1 set above. Its OnComplete
		// starts the shrink-out, and the shrink-out's OnComplete ends the popup.
		labelLevel.transform.DOScale (0f, 0.7f).SetEase (Ease.OutBack).From ().SetDelay (0.3f).OnComplete(delegate {
			labelLevel.transform.DOScale (0f, 0.4f).SetEase (Ease.InBack).SetDelay(9.5f).OnComplete(delegate {
				bipController.activateAnimByPrefab(prevAnimationPrefabName, prevAnimationIsLoop);
				exitPopup();
			});
		});

		// A null or empty result skips both the grid and its scroll; the coin reward below still
		// runs.
		List<ShopItemVOBase> arrayItemsVOInNewLevel = ShopProxy.GetInstance().getItemsVOInNewLevel(UserProxy.GetInstance().userVO.level);

		if(arrayItemsVOInNewLevel!=null && arrayItemsVOInNewLevel.Count>0){

			// Grid
			arrayItemsScroll = new List<ItemUnblockUploadLevel>();
			float proximedPosX = 0f;
			float marginBetweenItems = 70;
			foreach (ShopItemVOBase shopItemVO in arrayItemsVOInNewLevel) {
				// Each template copy is parented under contentGrid and then shifted right by the
				// running offset.
				Transform newItemGrid = Instantiate(templateItemGrid);
				newItemGrid.parent = contentGrid.transform;
				newItemGrid.localPosition = Vector3.zero;
				newItemGrid.localScale = new Vector3(1f, 1f, 0f);
				ItemUnblockUploadLevel newItemGridController = newItemGrid.GetComponent<ItemUnblockUploadLevel>();
				StartCoroutine(loadAsyncImage(newItemGridController.image2DSprite, shopItemVO.icoSrc));
				Vector3 localPosition = newItemGrid.localPosition;
				localPosition.x += proximedPosX;
				newItemGrid.localPosition = localPosition;
				// The offset grows by each icon's width plus 70. With 100-wide icons, the items
				// sit at x = 0, 170, 340.
				proximedPosX += newItemGridController.image2DSprite.width + marginBetweenItems;

				arrayItemsScroll.Add(newItemGridController);
			}

			// Scroll grid
			float margeUnity = 3f;
			Vector3[] screenCorners = NGUITools.GetWorldCorners(Camera.main);
			Vector3 posFinal = contentGrid.position;
			// Corner 2 of the camera view is its top-right, so the grid starts 3 units past the
			// right edge.
			posFinal.x = screenCorners[2].x + margeUnity;
			contentGrid.position = posFinal;
			// The target x places the last item 3 units past the left edge: the last item's
			// distance from the grid is subtracted from the left edge. With a left edge of -5 and
			// a last item 8 units right of the grid, the grid moves to -5 - 8 - 3 = -16.
			posFinal.x = screenCorners[0].x - (arrayItemsScroll[arrayItemsScroll.Count-1].transform.position.x - posFinal.x) - margeUnity;
			
			float pitching = 0.6f;
			contentGrid.transform.DOMove (posFinal, 7.5f).SetEase(Ease.Linear).SetDelay(0.3f).OnUpdate(delegate{
				foreach (ItemUnblockUploadLevel itemUnblock in arrayItemsScroll) {
					// On every frame of the scroll, an item whose world x has reached 4.5
					// (margeUnity + 1.5) and can still animate gets unlocked. The pitch rises by
					// 0.06 per item: 0.6, 0.66, 0.72 and so on.
					if(itemUnblock.transform.position.x <= (margeUnity+1.5f) && itemUnblock.canLaunchAnimation()){
						SoundManager.GetInstance().PlaySound(soundUnlock, 1f, pitching);
						pitching += 0.06f;
						itemUnblock.unblockAnimation();
					}
				}
			});
		}

		// The table is indexed by level - 1, so level 1 reads entry 0.
		int points = CommonConstants.USER_LEVELS_COINS_WHEN_UPLOAD_LEVEL[UserProxy.GetInstance().userVO.level-1];

		finalBubblePoints.header = headerUserModuleController;
		// The coins are added only in the completion delegate, and gameCompleted hides the bubbles
		// a second later. The other delegate plays soundBubbles.
		finalBubblePoints.showPuntuation(points, 6.2f, delegate {
			UserProxy.GetInstance().addCoins(points);
			StartCoroutine(gameCompleted());
		}, delegate {
			SoundManager.GetInstance().PlaySound(soundBubbles);
		});
	}
	IEnumerator gameCompleted()
	{
		yield return new WaitForSeconds(1f);
		finalBubblePoints.hide(null);

	}

	/// <summary>
	/// If the path holds no Sprite, request.asset is null and the item's sprite is cleared.
	/// </summary>
	IEnumerator loadAsyncImage(UI2DSprite sprite2d, string resourcesSrc)
	{
		ResourceRequest request = Resources.LoadAsync<Sprite>(resourcesSrc);
		yield return request;
		sprite2d.sprite2D = (Sprite)request.asset;
	}
	
	/// <summary>
	/// Releases the item icons loaded through Resources once the popup is gone.
	/// </summary>
	void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the callback below still runs.
	/// </summary>
	void exitPopup () {
		Destroy(this.gameObject);
		if (callbackOnExit != null) {
			callbackOnExit();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
