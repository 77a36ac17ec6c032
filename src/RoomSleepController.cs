/*
 * Runs the sleep room. When the bip is sleep-deprived and not shower-deprived, it preloads the bed
 * animations and puts the bip to bed, darkens the room, launches ZZZ bubbles and shows a battery
 * that fills as sleepPercentage rises. At 100, Update wakes the bip and grants VPPs. Each popped
 * bubble gives one coin. The flags isShowRoom, isLoading and loadingComplete let Update try the
 * bedtime sequence again after a wake-up or after a 10-second coroutine started by onShow.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class RoomSleepController : RoomBase {
	public Transform light;
	public SpriteRenderer black;
	public GameObject pilaGO;
	public UI2DSprite pilaPower;
	private CharacterVO characterVO;
	public ZZZsController zzzsController;
	/// <summary>
	/// Update starts loadAndGotoBed only when the room is shown, no load is running and no bedtime
	/// has completed. isLoading starts true, so nothing happens until the counter or a wake-up
	/// clears it.
	/// </summary>
	bool loadingComplete;
	bool isShowRoom;

	public ButtonControllerEasyTouch btnTemp;

	bool isLight = true;
	bool isLoading = true;


	void Start () {
		this.characterVO = CharacterProxy.GetInstance().characterVO;
		this.baseController.bipController.testIdleCharacter (true);
		this.zzzsController.callbackOnExplote+= new ZZZsController.EventHandler(this.onExploteBubble);

		if (this.btnTemp != null) {
			this.btnTemp.callbackOnPress += this.onPressTemp;
		}
		this.lightOn();
	}

	private void onPressTemp(ButtonControllerData e){
		
		if (this.baseController.blockTouches) {
			return;
		}
	}


	private void onExploteBubble(){
		// One coin per popped bubble, then the header values are refreshed.
		UserProxy.GetInstance().addCoins(1);
		this.baseController.headerUserModuleController.updateVars();
	}

	private void lightOn(){
		this.isLight = true;
		// The black sprite is the darkening overlay; hiding it means the light is on.
		this.black.gameObject.SetActive (false);
		this.zzzsController.stopNotes ();
	}
	private void lightOff(){
		this.isLight = false;
		this.black.gameObject.SetActive (true);

		this.zzzsController.launchNotes ();
	}


	void Update () {
		// Battery fill follows the meter every frame; for example, 45 gives a fill of 0.45.
		this.pilaPower.fillAmount = this.characterVO.sleepPercentage / 100f;
		if (this.characterVO.isSleeping) {
			this.characterVO.sleepPercentage += CommonConstants.FORCE_UP_SLEEPING_BY_FPS;
			if (this.characterVO.sleepPercentage >= 100f) {
				this.characterVO.isSleeping = false;
				this.pilaGO.SetActive (false);
				this.characterVO.sleepPercentage = 100f;
				this.baseController.blockAllTouches ();
				UserProxy.GetInstance ().addVPPs (CommonConstants.kVPPsDefaultToSleepFull);
				this.despertar(delegate(bool success) {
					this.baseController.unblockAllTouches();
					this.baseController.testIfPendingShowUploadLevel (); 
				});
			}
		} else {
			// When not sleeping, a sleep-deprived bip that is not shower-deprived is sent to bed
			// once the flags allow; otherwise the idle check runs.
			if ((!this.baseController.bipController.isShowerBad) && this.baseController.bipController.isSleepBad) {
				if (!this.loadingComplete && this.isShowRoom && !(this.isLoading)) {
					this.loadAndGotoBed (null, null);
				}
			}else {
				this.baseController.bipController.testIdleCharacter (false);
			}
		}
	}
		
	/// <summary>
	/// After 10 s the room counts as shown and not loading, so Update can start bedtime if the bip
	/// has become sleep-deprived meanwhile.
	/// </summary>
	IEnumerator counterToTestBed(){
		yield return new WaitForSeconds (10f);
		this.isShowRoom = true;
		this.isLoading = false;
	}

	private void mandarCama(Action<bool> callback = null){
		this.baseController.blockAllTouches();
		// Touches stay blocked for the go-to-bed animation. Afterwards the battery scales in from
		// 0 with OutBack after 0.1 s, and then sleeping, darkness, the looping sleep animation and
		// the sleeping music start.
		this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGotoBed, false, delegate (bool success) {

			this.pilaGO.SetActive (true);
			this.pilaGO.transform.localScale = new Vector3(1,1,1);
			this.pilaGO.transform.DOScale (0, 0.4f).From ().SetDelay (0.1f).SetEase (Ease.OutBack);

			this.baseController.unblockAllTouches();
			this.characterVO.isSleeping = true;
			this.lightOff ();
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationSleeping, true);
			if (callback != null) {callback (true);}
			SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCSleeping,1f,true,true,0f);
		});
	}

	private void despertar(Action<bool> callback = null){
		this.lightOn ();
		SoundManager.GetInstance().PlayMusic(this.audioBaseBackground,1f,true,true);
		// After the out-of-bed animation, the flags are reset so Update can start bedtime again if
		// the bip is still sleep-deprived.
		this.baseController.bipController.activateAnimByPrefabAsync(CommonConstants.kAnimationOutBed, false,
			delegate(bool success) {
				this.loadingComplete = false;
				this.isShowRoom = true;
				this.isLoading = false;
				this.baseController.bipController.testIdleCharacter(true);
				if (callback != null) {callback (true);}
		});
	}

	public override void onShow(	Action<bool> preloadCallback = null,	Action<bool> callback = null){
		SoundManager.GetInstance ().PlayMusic (this.audioBaseBackground,1, true, true);
		pilaGO.SetActive (false);
		// Shower-deprived takes priority and plays its negative animation; not sleep-deprived
		// plays the generic one. Both start the 10-second counter, and only a sleep-deprived bip
		// goes straight to bed.
		if (this.baseController.bipController.isShowerBad) {
			if (preloadCallback != null) {preloadCallback (true);}
			StartCoroutine (counterToTestBed());
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationShowerBadNegative,false,delegate (bool success) {
				if (callback != null) {callback (true);}
			});
		}else if(!this.baseController.bipController.isSleepBad) {
			if (preloadCallback != null) {preloadCallback (true);}
			StartCoroutine (counterToTestBed());
			this.baseController.bipController.activateAnimByPrefabAsync (CommonConstants.kAnimationGenericNegative,false,delegate (bool success) {
				if (callback != null) {callback (true);}
			});
		} else {
			this.loadAndGotoBed (preloadCallback, callback);
		}
	} 

	public override void toHide(Action<bool> callback = null){
		this.pilaGO.SetActive (false);
		// If the bip is asleep, the hide waits for the wake-up animation before calling back.
		if (this.characterVO.isSleeping) {
			this.despertar (delegate(bool success) {
				this.characterVO.isSleeping = false;
				this.isShowRoom = false;
				if (callback != null) {
					callback (true);
				}
			});
		}else {
			this.isShowRoom = false;
			if (callback != null) {callback (true);}
		}
	}


	void loadAndGotoBed(Action<bool> preloadCallback, Action<bool> callback){
		// isLoading keeps Update from starting a second load during the preload. loadingComplete
		// stays true until despertar resets it, which stops further retries.
		this.isLoading = true;
		this.loadingComplete = false;
		this.baseController.showCircleLoader ();

		baseController.bipController.onlyLoadInCacheBipAnims (
			new string[]{CommonConstants.kAnimationSleeping,CommonConstants.kAnimationGotoBed,CommonConstants.kAnimationOutBed},
			delegate(bool complete) {

				this.baseController.hideCircleLoader();
				if (preloadCallback != null) {preloadCallback (true);}
				// mandarCama runs asynchronously, so the flags below are set before the bip is
				// actually in bed.
				this.mandarCama(delegate(bool success) {
					if (callback != null) {callback (true);}
				});
				this.isLoading = false;
				this.loadingComplete = true;
			}
	);
	}


	public override void onDownBip(){
		// Laughing is allowed only with no bad state and while awake.
		if(!this.baseController.bipController.isShowerBad && !this.baseController.bipController.isSleepBad && !this.baseController.bipController.isHungryBad && !this.characterVO.isSleeping){
			this.characterVO.isLaught = true;
			this.baseController.bipController.activateAnimByPrefab (CommonConstants.kAnimationLaught);;
		}else {
			this.characterVO.isLaught = false;
		}
	}
	public override void onReleaseBip(){
		this.characterVO.isLaught = false;
		// A sleeping bip keeps its sleep animation on release.
		if (!this.characterVO.isSleeping) {
			this.baseController.bipController.testIdleCharacter (false);
		}
	}
}
