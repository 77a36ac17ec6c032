/*
 * Runs the shower room. Dragging a shower item starts a shower, but only when the bip needs one or
 * a shower is already under way. While characterVO.isShowing is set, Update raises
 * showerPercentage every frame and fades the dirt sprite. At 100 the shower finishes with a
 * celebratory dance, a level-up sound and VPPs. Releasing the drag early ends the shower, and its
 * outcome depends on the percentage reached. A timing check on drag release also drives the drag
 * tutorial hint.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class RoomShowerController : RoomBase {
	private CharacterVO characterVO;
	/// <summary>
	/// Set by the shower animation's load callback; Update reads its dirt sprite on every frame of
	/// a shower.
	/// </summary>
	private BipAnim showerAnim;
	/// <summary>
	/// Lets the gate pass once a shower has started, even if isShowerBad is no longer set. It is
	/// reset in onShow and when the shower reaches 100.
	/// </summary>
	private bool isInitShower;
	private ShopItemVOBase selectedItemVO;
	/// <summary>
	/// Set after a completed or good shower; while it holds and the bip is not touched, Update
	/// keeps the happy idle playing.
	/// </summary>
	private bool isFeliz;
	/// <summary>
	/// Holds DateTime.MinValue until the first drag of this instance.
	/// </summary>
	private DateTime momentInitDrag;
									  
	void Start () {
		this.characterVO = CharacterProxy.GetInstance().characterVO;

		this.objectsButtonsGroup.baseController = this.baseController;
		// Only list 0 (showers) is used in this room.
		this.objectsButtonsGroup.lis[0].data = UserProxy.GetInstance().userVO.arrayUserShowersVO;
	}

	void OnDisable(){
		this.characterVO.isShowing = false;
	}
				   
	void Update () {
		if (!this.characterVO.isShowing) {
			if (this.isFeliz && !this.baseController.bipController.isTouchingBip) {
				this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationIdleGood, true);
			} else {
				this.baseController.bipController.testIdleCharacter (false);
			}
			return;
		}

		// Each frame adds the item's powerPercentage / 100; for example, power 50 adds 0.5 per
		// frame, reaching 100 from 0 after 200 frames. With no item, a fixed step is used.
		if (this.selectedItemVO != null) {
			this.characterVO.showerPercentage += this.selectedItemVO.powerPercentage / 100f;

		} else {
			this.characterVO.showerPercentage += CommonConstants.FORCE_UP_SHOWER_BY_FPS;
		}
		// A full shower clamps the value, ends showing and blocks touches until the dance ends. It
		// also grants VPPs and checks for a pending level-up.
		if (this.characterVO.showerPercentage >= 100f) {
			this.isInitShower = false;
			this.characterVO.showerPercentage = 100f;
			this.characterVO.isShowing = false;
			this.baseController.blockAllTouches();
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationDance1, false, delegate (bool success) {
				this.isFeliz = true;
				this.baseController.unblockAllTouches();
				SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1f, true, false,0f);
			});
			SoundManager.GetInstance ().PlayMusicAsync (CommonConstants.kAudioSRCLevelUP, 1f, false, false, 0f);
			UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToShowerFull);
			this.baseController.testIfPendingShowUploadLevel (); 
		} else {
			// Dirt alpha is 1 - percentage / 100; for example, 40 gives alpha 0.6.
			this.showerAnim.dirtSprite.color = new Color (1, 1, 1, 1- (this.characterVO.showerPercentage / 100f));
		}
	}

	/*
	Usar un objet en el bip
	itemVO es el Objeto a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void useObject(ShopItemVOBase itemVO){
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopShower:
			Debug.Log ("Usamos un shower : "+itemVO.name);
			// Using an item only records it; the shower itself starts on drag. The dance case only
			// logs.
			this.selectedItemVO = itemVO;
			break;
		case CommonConstants.kActionItemShopDance:
			Debug.Log ("Usamos un Dance : "+itemVO.name);
			break;
		}
	}

	/*
	Inicia el drag del Item del Objeto
	itemVO es el Objeto a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void initDragObject(ShopItemVOBase itemVO){
		// The item is stored before the gate so that Update uses its power.
		this.selectedItemVO = itemVO;
		this.testIfCanShowerAndLaunchAction (delegate(bool success) {
			if (success) {
				this.isFeliz = false;
				SoundManager.GetInstance ().PlayMusicAsync (CommonConstants.kAudioSRCShowing, 1f, true, false, 0f);
				this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationShower, true, null
					, delegate (BipAnim bipAnim) {
						this.isInitShower = true;
						this.showerAnim = bipAnim;
						this.characterVO.isShowing = true;
					}
				);
			}
		});
		// The start time is recorded whether or not the gate allowed the shower.
		this.momentInitDrag = System.DateTime.Now;
	}

	/*
	Acaba el drag del Item del Objeto
	itemVO es el Objeto a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void finishDragObject(ShopItemVOBase itemVO){
		// Until the tutorial flag is set, a drag shorter than 1.5 s shows the hand hint, and a
		// longer one marks the tutorial done and saves. With no start time recorded, the drag
		// counts as 0 s and shows the hint.
		if (!UserProxy.GetInstance ().userVO.isShowTutorialDragShowers) {
			if (this.momentInitDrag == DateTime.MinValue) {
				this.momentInitDrag = System.DateTime.Now;
			}
			TimeSpan tsDifference = System.DateTime.Now - this.momentInitDrag;
			var seconds = (float)tsDifference.TotalSeconds;
			if (seconds < 1.5f) {
				UserProxy.GetInstance ().userVO.isShowTutorialDragShowers = false;
				this.objectsButtonsGroup.lis [0].showHandTutorial ();
			} else {
				UserProxy.GetInstance ().userVO.isShowTutorialDragShowers = true;
				UserProxy.GetInstance ().saveUserVO ();
			}
		}
		// Nothing more happens if the shower never started, because the gate refused or the
		// animation is still loading.
		if (!this.characterVO.isShowing) {
			return;
		}

		this.characterVO.isShowing = false;
		// At 70 or more the shower counts as good and ends in a dance. Below 25 the value is set
		// to 12.5 and animation touches are turned off. Between the two, only the background music
		// and touches are restored. isInitShower stays true, so later drags in this visit pass the
		// gate.
		if (this.characterVO.showerPercentage >= 70f) {
			SoundManager.GetInstance ().PlayMusicAsync (CommonConstants.kAudioSRCLevelUP, 1f, false, false, 0f);
			this.baseController.blockAllTouches();
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationDance1, false, delegate (bool success) {
				this.isFeliz = true;
				this.baseController.unblockAllTouches();
				SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground, 1f, true, false, 0f);
			});
			this.baseController.bipController.isActiveAnimationTouches = true;
		} else if (this.characterVO.showerPercentage < 25f) {
			this.characterVO.showerPercentage = 12.5f;
			SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground, 1f, true, false, 0f);
			this.baseController.bipController.isActiveAnimationTouches = false;
		} else {
			SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground, 1f, true, false, 0f);
			this.baseController.bipController.isActiveAnimationTouches = true;
		}

	}
		
	public void testIfCanShowerAndLaunchAction(Action<bool> action){
		// Refuses when the shower is not bad and no shower has started. A refusal plays the
		// extended negative animation and clears isShowing once that animation ends.
		if (!this.baseController.bipController.isShowerBad && !this.isInitShower) {
			this.isFeliz = false;
			if (action != null) {
				action (false);
			}
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegativeExtended,false,
				delegate(bool success) {
					characterVO.isShowing = false;
				}
			);
		}else {
			if (action != null) {
				action (true);
			}
		}
	}
		

	public override void onShow(	Action<bool> preloadCallback = null,	Action<bool> callback = null){
		// Resets the in-progress flag on every visit.
		this.isInitShower = false;
			SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground,1f, true, true);
		// When a shower is needed, the shower and dance animations and the level-up and showing
		// audio are preloaded behind the loader before either callback. Otherwise only the
		// negative animation is cached, in the background, and both callbacks run at once.
		if (this.baseController.bipController.isShowerBad && !isInitShower) {
			baseController.showCircleLoader ();
			baseController.bipController.onlyLoadInCacheBipAnims (
				new string[]{CommonConstants.kAnimationShower,CommonConstants.kAnimationDance1},
				delegate (bool success) {
					SoundManager.GetInstance().onlyLoadInCacheAudios(new string[]{
						CommonConstants.kAudioSRCLevelUP,
						CommonConstants.kAudioSRCShowing
					},
						delegate (bool success2) {
							baseController.hideCircleLoader ();
							if(preloadCallback!=null){ preloadCallback (true); }
							if(callback!=null){ callback (true); }
						});
				}
			);
		}else {
			this.baseController.bipController.isActiveAnimationTouches = true;
			this.baseController.bipController.onlyLoadInCacheBipAnims (new string[]{CommonConstants.kAnimationGenericNegativeExtended}
				,null);
			if(preloadCallback!=null){ preloadCallback (true); }
			if(callback!=null){ callback (true); }
		}
		// While the shower-bad tutorial flag is unset, the header's shower-bad tutorial section is
		// hidden.
		if (!UserProxy.GetInstance ().userVO.isShowTutorialShowerBad) {
			this.baseController.headerController.buttonsPercentageController.hideTutorialShowerBadSection ();
		}
	} 

	public override void toHide(Action<bool> callback = null){
		this.baseController.bipController.isActiveAnimationTouches = false;
		this.isFeliz = false;
		if (callback != null) {callback (true);}
	}

	public override void onDownBip(){
		// && binds tighter than ||, so the bip laughs when no bad state is set, or whenever
		// isFeliz is true.
		if (!this.baseController.bipController.isShowerBad && !this.baseController.bipController.isSleepBad && !this.baseController.bipController.isHungryBad || isFeliz) {
			this.characterVO.isLaught = true;
			this.baseController.bipController.activateAnimByPrefab (CommonConstants.kAnimationLaught);;
		}else {
			this.characterVO.isLaught = false;
		}
	}
	public override void onReleaseBip(){
		this.characterVO.isLaught = false;
		this.baseController.bipController.testIdleCharacter(false);
	}
	public override void updateRoomsItems(){
		this.objectsButtonsGroup.updateLists ();
	}

	public override void autoOpenRoomItem(int pos = 0){
		// pos is ignored; the showers list always opens at its first item.
		this.objectsButtonsGroup.lis [0].show (0);
	}

	public override void openWindowOverRoom(){

	}
	public override void closeWindowOverRoom(){
		this.autoOpenRoomItem (0);
	}
}
