/*
 * Room where the character is fed. Dragging a food or special item sets isSeeFood and plays the
 * looking-at-food loop. Using the item consumes it from the user's list, adds VPPs and plays an
 * eating animation with the item's sprite attached. Food raises hunger. A special applies an
 * effect chosen by its powerType, such as raising stats, doubling coins or levelling up. Touches
 * stay blocked until the animation ends, and then the base controller checks for a pending
 * level-up. Update lets the bip pick an idle only while it is neither eating nor looking at food.
 * onShow preloads the eating animations it may need, based on the shower state and whether the
 * user owns specials.
 */
using UnityEngine;

public class RoomHungryController : RoomBase {

	CharacterVO characterVO;
	ShopItemVOBase selectedItemVO;
	
	/// <summary>
	/// Set by initDragObject and cleared by finishDragObject. Food can only be eaten while it is
	/// set, and the idle check in Update is skipped.
	/// </summary>
	bool isSeeFood = false;

	// Use this for initialization
	void Start () {
		characterVO = CharacterProxy.GetInstance().characterVO;
		objectsButtonsGroup.baseController = baseController;
		// List 0 shows specials and list 1 shows foods; autoOpenRoomItem opens list 1.
		objectsButtonsGroup.lis [0].data = UserProxy.GetInstance ().userVO.arrayUserSpecialsVO;
		objectsButtonsGroup.lis [1].data = UserProxy.GetInstance ().userVO.arrayUserFoodsVO;
	}

	void OnDisable () {
		// Cleared on disable so Update does not treat the character as still eating when the room
		// comes back.
		characterVO.isEating = false;
	}

	// Update is called once per frame
	void Update () {
		
		if(!characterVO.isEating && !isSeeFood){
			baseController.bipController.testIdleCharacter (false);
		}
		
	}

	public override void useObject(ShopItemVOBase itemVO){
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopFood :
			Debug.Log("Usamos una comida : "+itemVO.name);
			// Food is used only if its drag began and passed testIfCanEatAndLaunchAction;
			// otherwise dropping it does nothing.
			if(isSeeFood){
				
				// Guardamos en BBDD el item gastado
				UserProxy.GetInstance().useShopItemVOInArray(itemVO, UserProxy.GetInstance().userVO.arrayUserFoodsVO);
				
				// Actualizamos rombeguys
				UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToEatFood);
				
				// Sonido eating
				SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCEatNormal);
				SoundManager.GetInstance().PlaySound(audioDropItem);

				// Block touches
				baseController.blockAllTouches();

				selectedItemVO = itemVO;
				characterVO.isEating = true;
				
				// Hunger is raised at once, before the eating animation plays.
				CharacterProxy.GetInstance().addHungryPercentage(itemVO.powerPercentage);
				
				baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationEatNormal, false, delegate(bool finish) {
					characterVO.isEating = false;

					// Unblock touches
					baseController.unblockAllTouches();
					
					SoundManager.GetInstance().PlayMusic(audioBaseBackground);
					baseController.testIfPendingShowUploadLevel();
				},delegate(BipAnim bipAnim) {
					// Puts the food's sprite on the object linked to the eating animation.
					SpriteRenderer sr = bipAnim.objAssociatedTransform.GetComponent<SpriteRenderer>();
					sr.sprite = Resources.Load<Sprite>(itemVO.object3dSrc);
				});
			}
			break;
		// Specials skip the isSeeFood and hunger/shower checks, so they work even when the
		// character is full or dirty.
		case CommonConstants.kActionItemShopSpecial :
			Debug.Log("Usamos un Special : "+itemVO.name);

			// Guardamos en BBDD el item gastado
			UserProxy.GetInstance().useShopItemVOInArray(itemVO, UserProxy.GetInstance().userVO.arrayUserSpecialsVO);

			SoundManager.GetInstance().PlaySound(audioDropItem);

			// Actualizamos rombeguys
			UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToEatSpecial);

			// Sonido eating
			SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCEatSpecial);
			
			// Block touches
			baseController.blockAllTouches();

			selectedItemVO = itemVO;
			characterVO.isEating = true;

			// The item's power value goes to the stat named by powerType, and "full" adds it to
			// all five. An unmatched powerType changes no stat, but the VPPs, sound and animation
			// still apply.
			switch(itemVO.powerType){
				case "music":
					CharacterProxy.GetInstance().addMusicPercentage(itemVO.powerPercentage);
					break;
				case "happy":
					CharacterProxy.GetInstance().addHappyPercentage(itemVO.powerPercentage);
					break;
				case "hungry":
					CharacterProxy.GetInstance().addHungryPercentage(itemVO.powerPercentage);
					break;
				case "shower":
					CharacterProxy.GetInstance().addShowerPercentage(itemVO.powerPercentage);
					break;
				case "sleep":
					CharacterProxy.GetInstance().addSleepPercentage(itemVO.powerPercentage);
					break;
				case "full":
					CharacterProxy.GetInstance().addMusicPercentage(itemVO.powerPercentage);
					CharacterProxy.GetInstance().addHappyPercentage(itemVO.powerPercentage);
					CharacterProxy.GetInstance().addHungryPercentage(itemVO.powerPercentage);
					CharacterProxy.GetInstance().addShowerPercentage(itemVO.powerPercentage);
					CharacterProxy.GetInstance().addSleepPercentage(itemVO.powerPercentage);
					break;
				case "double_bubble":
					// Adds the current balance to itself, doubling it; 250 coins become 500.
					UserProxy.GetInstance().addCoins(UserProxy.GetInstance().userVO.coins);
					baseController.headerUserModuleController.updateVars();
					break;
				case "levelup":
					UserProxy.GetInstance().addNewLevel();
					baseController.headerUserModuleController.updateVars();
					break;
			}
			
			baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationEatSpecial, false, delegate(bool finish) {
				characterVO.isEating = false;
				// Unblock touches
				baseController.unblockAllTouches();
				
				SoundManager.GetInstance().PlayMusic(audioBaseBackground);
				baseController.testIfPendingShowUploadLevel();
			},delegate(BipAnim bipAnim) {
				SpriteRenderer sr = bipAnim.objAssociatedTransform.GetComponent<SpriteRenderer>();
				sr.sprite = Resources.Load<Sprite>(itemVO.object3dSrc);
			});
			break;
		}
	}
	
	/// <summary>
	/// Drags are ignored while the base controller blocks touches.
	/// </summary>
	public override void initDragObject(ShopItemVOBase itemVO){
		if (baseController.blockTouches) {
			return;
		}
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopFood :
			testIfCanEatAndLaunchAction(delegate(bool success) {
				if(success){
					isSeeFood = true;
					baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSeeFood, true);
				}
			});
			break;
		// Specials start the looking-at-food loop without any check.
		case CommonConstants.kActionItemShopSpecial :
			isSeeFood = true;
			baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSeeFood, true);
			break;
		}
	}
	public override void finishDragObject (ShopItemVOBase itemVO){
		isSeeFood = false;
	}

	public void testIfCanEatAndLaunchAction(System.Action<bool> action){
		// Hunger of 98 or more counts as full. A full or dirty character blocks the item buttons,
		// returns false and plays a negative animation. When that animation ends, all touches are
		// unblocked.
		if (characterVO.hungryPercentage >= 98 ) {
			characterVO.isEating = false;
			objectsButtonsGroup.blockTouches();
			if (action != null) {
				action(false);
			}
			baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative, false, delegate(bool success) {
				baseController.unblockAllTouches();
			});
		}else if (baseController.bipController.isShowerBad) {
			characterVO.isEating = false;
			objectsButtonsGroup.blockTouches();
			if (action != null) {
				action(false);
			}
			baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationShowerBadNegative, false, delegate(bool success) {
				baseController.unblockAllTouches();
			});
		}else{
			// When eating is allowed, the item buttons are unblocked before the callback gets
			// true.
			objectsButtonsGroup.unblockTouches();
			if (action != null) {
				action(true);
			}
		}
	}
	
	public override void onShow(System.Action<bool> preloadCallback, System.Action<bool> callback){
		SoundManager.GetInstance().PlayMusic(audioBaseBackground);
		// A clean character preloads all three eating animations and both eating sounds.
		if(!baseController.bipController.isShowerBad){
			baseController.showCircleLoader();
			baseController.bipController.onlyLoadInCacheBipAnims (new string[]{CommonConstants.kAnimationSeeFood, CommonConstants.kAnimationEatNormal, CommonConstants.kAnimationEatSpecial}, delegate(bool success) {
				SoundManager.GetInstance().onlyLoadInCacheAudios (new string[]{
					CommonConstants.kAudioSRCEatNormal,
					CommonConstants.kAudioSRCEatSpecial
				}, delegate(bool success2) {
					baseController.hideCircleLoader();
					if (preloadCallback != null) {
						preloadCallback(true);
					}
					if (callback != null) {
						callback(true);
					}
				});
			});
		}else{
			// A dirty character can only use specials, so only their animation and sound are
			// preloaded, and only if the user owns any. Otherwise both callbacks fire at once.
			if(UserProxy.GetInstance().userVO.arrayUserSpecialsVO.Count>0){
				baseController.showCircleLoader();
				baseController.bipController.onlyLoadInCacheBipAnims (new string[]{CommonConstants.kAnimationSeeFood, CommonConstants.kAnimationEatSpecial}, delegate(bool success) {
					SoundManager.GetInstance ().onlyLoadInCacheAudios (new string[]{CommonConstants.kAudioSRCEatSpecial}, delegate(bool success2) {
						baseController.hideCircleLoader ();
						if (preloadCallback != null) {
							preloadCallback (true);
						}
						if (callback != null) {
							callback (true);
						}
					});
				});
			}else{
				if (preloadCallback != null) {
					preloadCallback(true);
				}
				if (callback != null) {
					callback(true);
				}
			}
		}
	}
	public override void toHide(System.Action<bool> callback){
		if (callback != null) {
			callback(true);
		}
	}

	/// <summary>
	/// Pressing the bip starts a looping laugh only when no need is bad.
	/// </summary>
	public override void onDownBip(){
		if(!baseController.bipController.isShowerBad && !baseController.bipController.isSleepBad && !baseController.bipController.isHungryBad){
			characterVO.isLaught = true;
			baseController.bipController.activateAnimByPrefab(CommonConstants.kAnimationLaught, true);
		}else{
			characterVO.isLaught = false;
		}
	}
	/// <summary>
	/// Releasing the bip ends the laugh and lets the bip pick an idle again.
	/// </summary>
	public override void onReleaseBip(){
		characterVO.isLaught = false;
		baseController.bipController.testIdleCharacter (false);
	}

	public override void updateRoomsItems(){
		objectsButtonsGroup.updateLists ();
	}

	public override void autoOpenRoomItem(int pos = 0){
		// pos goes to the food list; closeWindowOverRoom passes the default 0.
		objectsButtonsGroup.lis[1].show (pos);
	}

	public override void openWindowOverRoom(){
	}
	public override void closeWindowOverRoom(){
		autoOpenRoomItem();
	}
}
