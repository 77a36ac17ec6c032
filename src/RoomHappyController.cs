/*
 * Room where the character plays with toys. Update checks the shared CharacterVO each frame. When
 * the character is neither sitting nor playing, the bip may pick an idle. Otherwise the shower,
 * sleep and hunger states are checked again, and happiness rises while a toy is being played.
 * Using a toy blocks touches and plays the sit-down play animation with the toy's sprite attached.
 * When it ends, the sitting idle, music and touches come back. onShow preloads the sit animations
 * and play audio before sitting down; toHide stands up first.
 */
using UnityEngine;

public class RoomHappyController : RoomBase {

	/// <summary>
	/// Shared state from CharacterProxy; its isSitDown and isPlaying flags choose the branch Update
	/// takes.
	/// </summary>
	CharacterVO characterVO;
	ShopItemVOBase selectedItemVO;

	// Use this for initialization
	void Start () {
		characterVO = CharacterProxy.GetInstance().characterVO;
		objectsButtonsGroup.baseController = baseController;
		// The first button list shows the user's toys.
		objectsButtonsGroup.lis [0].data = UserProxy.GetInstance ().userVO.arrayUserToysVO;
	}

	void OnDisable () {
		// Cleared when the room is disabled, so the character is standing when the room next
		// shows.
		characterVO.isSitDown = false;
	}
	void OnDestroy () {
	}
	// Update is called once per frame
	void Update () {
		if(!characterVO.isSitDown && !characterVO.isPlaying){
			baseController.bipController.testIdleCharacter (false);
		}else{
			// If a bad state is found, testIfCanPlayAndLaunchAction clears both flags, so from the
			// next frame Update takes the idle branch.
			testIfCanPlayAndLaunchAction(delegate(bool success) {
				if(success){
					if(characterVO.isPlaying && selectedItemVO!=null){
						// Each frame adds powerPercentage / 600. A toy with 30 adds 0.05 per
						// frame, or 3 per second at the 60 fps set at startup. The value is capped
						// at 100.
						characterVO.happyPercentage += (((selectedItemVO.powerPercentage/100f)/6f));
						CharacterProxy.GetInstance().removeShowerPercentage(CommonConstants.FORCE_DOWN_SHOWER_WHEN_PLAY_BY_FPS);
						if(characterVO.happyPercentage>=100){
							characterVO.happyPercentage=100;
						}
					}else{
						if(!characterVO.isSitDown){
							// isSitDown becomes true only when the sit-down animation ends, and
							// then the looping sitting idle starts.
							baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDown, false, delegate(bool success2) {
								characterVO.isSitDown = true;
								baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDownIdle, true);
							});
						}
					}
				}
			});
		}
	}

	/// <summary>
	/// Only the toy action is handled; any other action just plays the drop sound.
	/// </summary>
	public override void useObject(ShopItemVOBase itemVO){
		SoundManager.GetInstance().PlaySound(audioDropItem); 
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopToy :
			Debug.Log("Usamos un juguete : "+itemVO.name);
			testIfCanPlayAndLaunchAction(delegate(bool success) {
				if(success){
					UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToPlay);

					// Block touches
					baseController.blockAllTouches();
					
					selectedItemVO = itemVO;
					characterVO.isPlaying = true;
					
					objectsButtonsGroup.unselectAll();
					// The first delegate runs when the play animation finishes. The second
					// receives the BipAnim, starts the play audio and puts the toy's sprite on the
					// animation's associated object.
					baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDownPlay, false, delegate(bool finish) {
						characterVO.isPlaying = false;
						baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDownIdle, true);

						SoundManager.GetInstance().PlayMusic(audioBaseBackground);

						// Unblock touches
						baseController.unblockAllTouches();

						// Auto seleccionamos el juguete Spiner
						objectsButtonsGroup.selectItem(objectsButtonsGroup.lis [0]);
						
						// A level-1 user goes up a level after the first play. The base controller
						// then checks for a pending level-up.
						if(UserProxy.GetInstance().userVO.level==1){
							UserProxy.GetInstance().addNewLevel();
						}
						baseController.testIfPendingShowUploadLevel();
					},delegate(BipAnim bipAnim) {
						SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCPlaying, 1f, false, false, 1f);
						SpriteRenderer sr = bipAnim.objAssociatedTransform.GetComponent<SpriteRenderer>();
						sr.sprite = Resources.Load<Sprite>(itemVO.object3dSrc);
					});
				}
			});
			break;
		}
	}

	public override void updateRoomsItems(){
		objectsButtonsGroup.updateLists ();
	}

	public override void autoOpenRoomItem(int pos = 0){
		// pos is ignored; the toy list always opens at 0.
		objectsButtonsGroup.lis[0].show (0);
	}

	public override void openWindowOverRoom(){
	}
	public override void closeWindowOverRoom(){
		autoOpenRoomItem();
	}

	/// <summary>
	/// Checks shower first, then sleep, then hunger. If any is bad, the callback gets false before
	/// both flags are cleared and a negative animation plays; otherwise it gets true.
	/// </summary>
	public void testIfCanPlayAndLaunchAction(System.Action<bool> action){
		if (baseController.bipController.isShowerBad) {
			if (action != null) {
				action (false);
			}
			characterVO.isPlaying = false;
			characterVO.isSitDown = false;
			baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationShowerBadNegative, false, delegate(bool success) {});
		} else if (baseController.bipController.isSleepBad) {
			if (action != null) {
				action (false);
			}
			characterVO.isPlaying = false;
			characterVO.isSitDown = false;
			baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative, false, delegate(bool success) {});
		} else if (baseController.bipController.isHungryBad) {
			if (action != null) {
				action (false);
			}
			characterVO.isPlaying = false;
			characterVO.isSitDown = false;
			baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative, false, delegate(bool success) {});
		} else {
			if (action != null) {
				action (true);
			}
		}
	}

	public override void onShow(System.Action<bool> preloadCallback, System.Action<bool> callback){
		SoundManager.GetInstance().PlayMusic(audioBaseBackground);
		// Preloading and sitting down happen only when no need is bad. Otherwise both callbacks
		// fire at once and the character stays standing.
		if(!baseController.bipController.isShowerBad && !baseController.bipController.isSleepBad && !baseController.bipController.isHungryBad){
			baseController.showCircleLoader();
			baseController.bipController.onlyLoadInCacheBipAnims (new string[]{CommonConstants.kAnimationSitDown, CommonConstants.kAnimationSitDownIdle, CommonConstants.kAnimationSitDownPlay, CommonConstants.kAnimationSitUp}, delegate(bool success) {
				SoundManager.GetInstance().onlyLoadInCacheAudios(new string[]{
					CommonConstants.kAudioSRCPlaying
				}, delegate(bool success2) {
					baseController.hideCircleLoader();
					if (preloadCallback != null) {
						preloadCallback(true);
					}
					baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDown, false, delegate(bool success3) {
						characterVO.isSitDown = true;
						baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitDownIdle, true);
						if (callback != null) {
							callback(true);
						}
					});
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
	public override void toHide(System.Action<bool> callback){
		// When the character is sitting, the callback waits for the stand-up animation.
		if (characterVO.isSitDown) {
			baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationSitUp, false, delegate(bool success) {
				characterVO.isSitDown = false;
				if (callback != null) {
					callback(true);
				}
			});
		} else {
			if (callback != null) {
				callback(true);
			}
		}
	}
}
