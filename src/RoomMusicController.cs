/*
 * Runs the music room: it plays music and dance items on the bip, moves two sweeping lights and a
 * music-note effect, and raises the dance meter. Each item use, each frame of dancing and each bip
 * press goes through testIfCanDanceAndLaunchAction first. That method either runs the action with
 * true, or, if the bip is in a shower, sleep or hungry bad state, stops the dance, the lights and
 * the notes and goes back to background music. The shared flags characterVO.isDancing and
 * isPlaySong, together with lastMusic and lastDanceAnimationLoaded, decide what Update, the
 * release handler and closeWindowOverRoom resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class RoomMusicController : RoomBase {

	public Transform light1;
	public Transform light2;
	/// <summary>
	/// Looping rotation tweens for the two lights. They are built in Start only when light1 is
	/// assigned, then paused and restarted by desactivateLights and activateLights instead of being
	/// rebuilt.
	/// </summary>
	Tweener tweenLight1;
	Tweener tweenLight2;
	/// <summary>
	/// True once a track chosen in this room is playing. A dance item checks it to see whether a
	/// default track must be started first, and onReleaseBip and closeWindowOverRoom check it to
	/// see what to resume.
	/// </summary>
	bool isPlaySong;

	public MusicNotesController musicNotesController;

	/// <summary>
	/// Remembered so a released bip can go back to the current dance and a closed window can
	/// restart the current track; the gate sets the animation name back to null when it refuses.
	/// </summary>
	string lastDanceAnimationLoaded;
	string lastMusic;

	private CharacterVO characterVO;

	void Start () {
		// Arguments are recycling off, safe mode on, and logging of errors only.
		DG.Tweening.DOTween.Init (false, true, DG.Tweening.LogBehaviour.ErrorsOnly);

		this.characterVO = CharacterProxy.GetInstance().characterVO;

		if(this.light1!=null){
			// The lights rotate to 20 and -10 degrees on z over 2 s and 1.6 s, with infinite yoyo
			// loops, so the two lights do not swing in step.
			this.tweenLight1 = this.light1.DOLocalRotate (new Vector3(0, 0, 20), 2.0f, RotateMode.Fast).SetLoops (-1,LoopType.Yoyo).SetEase(Ease.InOutQuad);
			this.tweenLight2 = this.light2.DOLocalRotate (new Vector3(0, 0, -10), 1.6f, RotateMode.Fast).SetLoops (-1,LoopType.Yoyo).SetEase(Ease.InOutQuad);
		}

		// The tweens are paused at once so both lights stay hidden until a song starts.
		this.desactivateLights ();
	}

	void OnDisable(){
		// Clearing the flag stops Update from raising the meter when the room becomes active
		// again.
		this.characterVO.isDancing = false;
		this.desactivateLights ();
		this.isPlaySong = false;
	}

	void Awake(){
		this.objectsButtonsGroup.baseController = this.baseController;
		// List 0 holds the user's musics and list 1 the user's dances; the dance case of useObject
		// takes the first entry of list 0 as its default track, so this order matters.
		this.objectsButtonsGroup.lis [0].data = UserProxy.GetInstance ().userVO.arrayUserMusicsVO;
		this.objectsButtonsGroup.lis [1].data = UserProxy.GetInstance ().userVO.arrayUserDancesVO;
	}

	void activateLights(){
		// Pitch goes back to 1 because the refusal path of the gate ramps it up to 2.
		SoundManager.GetInstance ().musicsAudioSource.pitch = 1f;

		// The active check keeps repeated calls from restarting the tweens and launching the notes
		// again.
		if(!this.light1.gameObject.activeInHierarchy){
			this.light1.gameObject.SetActive (true);
			this.light2.gameObject.SetActive (true);
			this.tweenLight1.Restart (true);
			this.tweenLight2.Restart (true);
			this.musicNotesController.launchNotes ();
		}
	}

	void desactivateLights(){
		// The state of light1's tween stands for both lights.
		if (this.tweenLight1.IsPlaying ()) {
			this.tweenLight1.Pause ();
			this.tweenLight2.Pause ();
			this.light1.gameObject.SetActive (false);
			this.light2.gameObject.SetActive (false);
		}
	}

	void Update () {
		if (!this.characterVO.isDancing) {
			this.baseController.bipController.testIdleCharacter (false);
			return;
		}

		// The gate runs every frame, so a bad state that appears mid-dance stops the dance. On
		// success the meter rises by a fixed step and the shower value falls by 1.2/90, about
		// 0.0133 per frame, and the meter is capped at 100.
		this.testIfCanDanceAndLaunchAction (delegate (bool success) {
			if(success) {

				this.characterVO.musicPercentage += CommonConstants.FORCE_UP_DANCING_BY_FPS;
				CharacterProxy.GetInstance().removeShowerPercentage(1.2f/90f);
				if (this.characterVO.musicPercentage >= 100f) {
					this.characterVO.musicPercentage = 100f;
				}
			}
		});
	}

	/*
	Usar un objet en el bip
	itemVO es el Objet a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void useObject(ShopItemVOBase itemVO){
		// The drop sound plays before the gate, so it is heard even when the item is refused.
		SoundManager.GetInstance ().PlaySound(this.audioDropItem,1f,1f);
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopMusic:
			Debug.Log ("Usamos una música: " + itemVO.name +" file: " + itemVO.actionMusic);

			// A music item grants VPPs and starts the default dance if none is running. Touches
			// stay blocked until the track has loaded, and only then are lastMusic, isPlaySong and
			// the lights updated.
			testIfCanDanceAndLaunchAction (delegate (bool success) {
				if(success) {
					UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToMusic);

					if (!this.characterVO.isDancing) {
						this.lastDanceAnimationLoaded = CommonConstants.kAnimationDance1;
						this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationDance1, true);
						this.characterVO.isDancing = true;
					}
					this.baseController.blockAllTouches();
					this.baseController.showCircleLoader ();	
					SoundManager.GetInstance ().PlayMusicAsync (itemVO.actionMusic, 1f, true, true, 0f, delegate (bool success2) {
						this.lastMusic = itemVO.actionMusic;
						this.isPlaySong = true;
						activateLights ();
						this.baseController.unblockAllTouches();
						this.baseController.hideCircleLoader (); 
						// Releases assets that are no longer referenced once the new track is in
						// place.
						Resources.UnloadUnusedAssets ();
					});
				}
			});
			break;
		case CommonConstants.kActionItemShopDance:
			Debug.Log ("Usamos un Dance : " + itemVO.id + " go: "+itemVO.animationGO);
			this.testIfCanDanceAndLaunchAction (delegate (bool success) {
				if(success) {
					UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToDance);
					// With no song yet, the first music in list 0 is loaded, then the dance
					// animation. isPlaySong and isDancing are set only after both loads, and
					// touches stay blocked for the whole chain.
					if (!this.isPlaySong) {
						this.baseController.blockAllTouches();
						this.baseController.showCircleLoader ();
						SoundManager.GetInstance ().PlayMusicAsync (
							(this.objectsButtonsGroup.lis[0].data as List<ShopItemVOBase>)[0].actionMusic,
							1f,
							true,
							true,
							0f,
							delegate (bool success2) {
								this.lastMusic = (this.objectsButtonsGroup.lis[0].data as List<ShopItemVOBase>)[0].actionMusic;
								this.lastDanceAnimationLoaded = itemVO.animationGO;
								this.baseController.bipController.activateAnimByPrefabAsync (
									itemVO.animationGO,
									true,
									null
								,
									delegate (BipAnim success3) {
										this.isPlaySong = true;
										this.characterVO.isDancing = true;
										this.activateLights();
										this.baseController.unblockAllTouches();
										this.baseController.hideCircleLoader ();
									});
							});
					} else {
						// A song is already playing, so only the animation is swapped, with no
						// loader and no touch block.
						this.lastDanceAnimationLoaded = itemVO.animationGO;
						this.baseController.bipController.activateAnimByPrefabAsync (
							itemVO.animationGO,
							true,
							null
							,
							delegate (BipAnim success2) {
								this.characterVO.isDancing = true;
								this.activateLights ();
							});
					}
						
				}
			});
			break;
		}
	}

	/*
	Inicia el drag del Item del Objeto
	itemVO es el Objeto a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void initDragObject(ShopItemVOBase itemVO){	
		switch (itemVO.action) {
		case CommonConstants.kActionItemShopMusic:
			break;
		case CommonConstants.kActionItemShopDance:
			break;
		}
	}

	/*
	Acaba el drag del Item del Objeto
	itemVO es el Objeto a usar, la mayoría de cosas de su interés se sacan de este
	*/
	public override void finishDragObject(ShopItemVOBase itemVO){

	}


	/* -------------------------------
	Eventos llamados en el roomMusic
	--------------------------------*/
	public void testIfCanDanceAndLaunchAction(Action<bool> action){
		// The bad states are checked in the order shower, sleep, hungry, and the first match wins.
		// Shower uses its own negative animation; the other two share the generic one. The action
		// gets false before the cleanup runs.
		if (this.baseController.bipController.isShowerBad) {
			this.characterVO.isDancing = false;
			if (action != null) {
				action (false);
			}

			this.desactivateLights ();
			this.musicNotesController.stopNotes ();
			this.lastDanceAnimationLoaded = null;
			// The getter always returns 1, so pitch goes from 1 to 2 over 0.5 s as the song is cut
			// off, and background music starts once the tween completes.
			if (this.isPlaySong) {
				this.isPlaySong = false;
				DG.Tweening.DOTween
					.To (() => 1f, pitch => SoundManager.GetInstance ().musicsAudioSource.pitch = pitch, 2f, 0.5f)
					.OnComplete(delegate() {
						SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
					});
			} else {
				SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
			}
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationShowerBadNegative,false,delegate (bool success) {});
		}else if (this.baseController.bipController.isSleepBad) {
			this.characterVO.isDancing = false;
			if (action != null) {
				action (false);
			}

			this.desactivateLights ();
			this.musicNotesController.stopNotes ();
			this.lastDanceAnimationLoaded = null;
			if (this.isPlaySong) {
				this.isPlaySong = false;
				DG.Tweening.DOTween
					.To (() => 1f, pitch => SoundManager.GetInstance ().musicsAudioSource.pitch = pitch, 2f, 0.5f)
					.OnComplete(delegate() {
						SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
					});
			} else {
				SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
			}
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative,false,delegate (bool success) {});
		}else if (this.baseController.bipController.isHungryBad) {
			this.characterVO.isDancing = false;
			if (action != null) {
				action (false);
			}

			this.desactivateLights ();
			this.musicNotesController.stopNotes ();
			this.lastDanceAnimationLoaded = null;
			if (this.isPlaySong) {
				this.isPlaySong = false;
				DG.Tweening.DOTween
					.To (() => 1f, pitch => SoundManager.GetInstance ().musicsAudioSource.pitch = pitch, 2f, 0.5f)
					.OnComplete(delegate() {
						SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
					});
			} else {
				SoundManager.GetInstance ().PlayMusic(this.audioBaseBackground,1, true, true,0f);
			}
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative,false,delegate (bool success) {});
		}else {
			// No bad state is set, so the action gets true and no field changes.
			if (action != null) {
				action (true);
			}
		}
	}

	public override void onShow(	Action<bool> preloadCallback = null,	Action<bool> callback = null){
		// Every branch calls preloadCallback and then callback with true, after background music
		// starts.
		SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground,1, true, true);
		if (this.baseController.bipController.isShowerBad) {
			if (preloadCallback != null) {
				preloadCallback (true);
			}
			if (callback != null) {
				callback (true);
			}
		}else if (this.baseController.bipController.isSleepBad) {
			if (preloadCallback != null) {
				preloadCallback (true);
			}
			if (callback != null) {
				callback (true);
			}

		} else {
			if (preloadCallback != null) {preloadCallback (true);}
			if (callback != null) {callback (true);}
		}
	} 

	public override void toHide(Action<bool> callback = null){ 
		// The hide is reported only once the notes have finished stopping.
		this.musicNotesController.stopNotes(delegate() {
			if (callback != null) {callback (true);}
		});
	}

	public override void onDownBip(){
		// A press may also end the current dance, because the gate does its full cleanup on
		// refusal.
		this.testIfCanDanceAndLaunchAction (delegate(bool success) {
			if (success) {
				this.characterVO.isLaught = true;
				this.baseController.bipController.activateAnimByPrefab (CommonConstants.kAnimationLaught);;
			}else {
				this.characterVO.isLaught = false;
			}
		});
	}
	public override void onReleaseBip(){
		this.characterVO.isLaught = false;
		if (this.isPlaySong) {
			// While a song is playing, release goes back to the last dance animation instead of
			// idle.
			this.baseController.bipController.activateAnimByPrefab (lastDanceAnimationLoaded);
		}else {
			this.baseController.bipController.testIdleCharacter (false);
		}
	}

	public override void updateRoomsItems(){
		this.objectsButtonsGroup.updateLists ();
	}

	public override void autoOpenRoomItem(int pos = 0){
		// pos is ignored; this always opens the dances list at its first item.
		this.objectsButtonsGroup.lis [1].show (0);
	}

	public override void openWindowOverRoom(){

	}
	public override void closeWindowOverRoom(){
		// Restarts the last track if a song was playing, then reopens the dances list.
		if (this.isPlaySong) {
			SoundManager.GetInstance ().PlayMusicAsync (lastMusic, 1f, true, true, 0f, delegate (bool success2) {
				Resources.UnloadUnusedAssets ();
			});
		}
		this.autoOpenRoomItem (0);
	}

}
