using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the pet's animations by prefab name, the way BipController does with fixed fields. Each
/// animation is a BipAnim prefab loaded from Resources at "Prefabs/bips/&lt;name&gt;", instantiated
/// once as a child of this transform and cached by name; only one is shown at a time.
/// </summary>
public class BipDynamicController : MonoBehaviour {

	public const string kPrefabsBipsPath = "Prefabs/bips/";

	// Wired by the scene; pressing the pet reaches the active room through it.
	public TempController baseController;

	public bool isBlockTouches;

	public bool isShowerBad;
	public bool isSleepBad;
	public bool isHungryBad;

	// True while the pet is held down (see OnPress); the idle test leaves a held pet alone.
	public bool isTouchingBip;

	/// <summary>
	/// Set by the rooms to say whether touching the pet may animate it; this class only keeps it.
	/// </summary>
	public bool isActiveAnimationTouches = true;

	/// <summary>
	/// Name and loop flag of the animation on show, so a caller can restore it after a one-shot.
	/// </summary>
	[HideInInspector]
	public string prevAnimationPrefabName;
	[HideInInspector]
	public bool prevAnimationIsLoop;

	public BipAnim actualBipAnim;
	public float actualBipAnimSpeed = 1f;

	private Dictionary<string, BipAnim> cacheBipAnims;

	// A one-shot on show blocks the idle test until it ends (or another animation replaces it).
	private bool isExecutingSingleAnim;
	private BipAnim singleBipAnim;
	private Action<bool> lastCallback;

	// One-shots asked for asynchronously that are still loading also block the idle test.
	private int pendingSingleLoads;

	void Awake () {
		if (cacheBipAnims == null) {
			cacheBipAnims = new Dictionary<string, BipAnim> ();
		}
		// Sets the need flags before the rooms' onShow reads them.
		testIdleCharacter ();
	}

	void OnDisable () {
		// Coroutines stop with the object, so loads in flight are forgotten.
		pendingSingleLoads = 0;
	}

	/// <summary>
	/// BipController's rule: shower, then sleep, then hunger are bad at 12.5, the floor that
	/// CharacterProxy never lets a need pass (so "under" could never be reached); otherwise the mean
	/// of music and happiness picks the idle. A one-shot on show, or a held pet, blocks it unless
	/// force is set.
	/// </summary>
	public void testIdleCharacter(bool force=false){

		if ((isExecutingSingleAnim || pendingSingleLoads > 0 || isTouchingBip) && !force)
			return;

		CharacterVO characterVO = CharacterProxy.GetInstance ().characterVO;

		if (characterVO.showerPercentage <= 12.5) {
			isShowerBad = true;
			isSleepBad = false;
			isHungryBad = false;
			activateAnimByPrefab (CommonConstants.kAnimationShowerBad, true);
		} else if (characterVO.sleepPercentage <= 12.5) {
			isShowerBad = false;
			isSleepBad = true;
			isHungryBad = false;
			activateAnimByPrefab (CommonConstants.kAnimationSleepBad, true);
		} else if (characterVO.hungryPercentage <= 12.5) {
			isShowerBad = false;
			isSleepBad = false;
			isHungryBad = true;
			activateAnimByPrefab (CommonConstants.kAnimationHungryBad, true);
		} else {
			isShowerBad = false;
			isSleepBad = false;
			isHungryBad = false;

			var media = (characterVO.musicPercentage + characterVO.happyPercentage) / 2f;

			if (media > 80) {
				activateAnimByPrefab (CommonConstants.kAnimationIdleGood, true);
			} else if (media > 45) {
				activateAnimByPrefab (CommonConstants.kAnimationIdleMed, true);
			} else if (media > 15) {
				activateAnimByPrefab (CommonConstants.kAnimationIdleBad, true);
			} else {
				activateAnimByPrefab (CommonConstants.kAnimationIdleVeryBad, true);
			}
		}
	}

	/// <summary>
	/// Shows the animation at once, loading it synchronously the first time. An empty name (no
	/// animation to restore) falls back to the idle.
	/// </summary>
	public void activateAnimByPrefab(string prefabName, bool isLoop=true){
		if (string.IsNullOrEmpty (prefabName)) {
			testIdleCharacter (true);
			return;
		}
		BipAnim bipAnim = getCachedBipAnim (prefabName);
		if (bipAnim == null) {
			GameObject prefab = Resources.Load<GameObject> (kPrefabsBipsPath + prefabName);
			bipAnim = instantiateInCache (prefabName, prefab, false);
		}
		if (bipAnim == null) {
			Debug.Log ("No existe la animación: " + prefabName);
			return;
		}
		showBipAnim (prefabName, bipAnim, isLoop, null, null);
	}

	/// <summary>
	/// Shows the animation once it is loaded (at once when cached). callbackOnLoad gets the shown
	/// BipAnim; a one-shot (isLoop false) calls callbackFinish(true) when it ends or is replaced
	/// by another animation, and callbackFinish(false) if the prefab does not exist.
	/// </summary>
	public void activateAnimByPrefabAsync(string prefabName, bool isLoop, Action<bool> callbackFinish=null, Action<BipAnim> callbackOnLoad=null){
		BipAnim bipAnim = getCachedBipAnim (prefabName);
		if (bipAnim != null) {
			showBipAnim (prefabName, bipAnim, isLoop, callbackFinish, callbackOnLoad);
			return;
		}
		if (!isLoop) {
			pendingSingleLoads++;
		}
		StartCoroutine (loadAndShowAsync (prefabName, isLoop, callbackFinish, callbackOnLoad));
	}

	IEnumerator loadAndShowAsync(string prefabName, bool isLoop, Action<bool> callbackFinish, Action<BipAnim> callbackOnLoad){
		BipAnim bipAnim = null;
		if (!string.IsNullOrEmpty (prefabName)) {
			ResourceRequest request = Resources.LoadAsync<GameObject> (kPrefabsBipsPath + prefabName);
			yield return request;
			// Another request may have cached it meanwhile.
			bipAnim = getCachedBipAnim (prefabName);
			if (bipAnim == null) {
				bipAnim = instantiateInCache (prefabName, request.asset as GameObject, false);
			}
		}
		if (!isLoop && pendingSingleLoads > 0) {
			pendingSingleLoads--;
		}
		if (bipAnim == null) {
			Debug.Log ("No existe la animación: " + prefabName);
			if (callbackFinish != null) {
				callbackFinish (false);
			}
			yield break;
		}
		showBipAnim (prefabName, bipAnim, isLoop, callbackFinish, callbackOnLoad);
	}

	/// <summary>
	/// Loads and caches the animations (hidden) without showing them, then calls callback(true).
	/// </summary>
	public void onlyLoadInCacheBipAnims(string[] prefabNames, Action<bool> callback){
		StartCoroutine (loadInCacheAsync (prefabNames, callback));
	}

	IEnumerator loadInCacheAsync(string[] prefabNames, Action<bool> callback){
		if (prefabNames != null) {
			foreach (string prefabName in prefabNames) {
				if (getCachedBipAnim (prefabName) != null) {
					continue;
				}
				ResourceRequest request = Resources.LoadAsync<GameObject> (kPrefabsBipsPath + prefabName);
				yield return request;
				if (getCachedBipAnim (prefabName) == null) {
					instantiateInCache (prefabName, request.asset as GameObject, true);
				}
			}
		}
		if (callback != null) {
			callback (true);
		}
	}

	BipAnim getCachedBipAnim(string prefabName){
		if (cacheBipAnims == null) {
			cacheBipAnims = new Dictionary<string, BipAnim> ();
		}
		if (string.IsNullOrEmpty (prefabName)) {
			return null;
		}
		BipAnim bipAnim;
		if (cacheBipAnims.TryGetValue (prefabName, out bipAnim)) {
			if (bipAnim != null) {
				return bipAnim;
			}
			cacheBipAnims.Remove (prefabName);
		}
		return null;
	}

	/// <summary>
	/// Makes the one copy of the prefab under this transform. A copy made only for the cache is
	/// hidden; one made to be shown stays active, so its first OnEnable is the one that shows it.
	/// </summary>
	BipAnim instantiateInCache(string prefabName, GameObject prefab, bool hidden){
		if (prefab == null) {
			return null;
		}
		GameObject go = Instantiate (prefab);
		go.name = prefabName;
		go.transform.parent = transform;
		go.transform.localPosition = prefab.transform.localPosition;
		go.transform.localScale = prefab.transform.localScale;
		BipAnim bipAnim = go.GetComponent<BipAnim> ();
		if (bipAnim == null) {
			Destroy (go);
			return null;
		}
		bipAnim.bipController = this;
		if (hidden) {
			go.SetActive (false);
		}
		cacheBipAnims [prefabName] = bipAnim;
		return bipAnim;
	}

	void showBipAnim(string prefabName, BipAnim bipAnim, bool isLoop, Action<bool> callbackFinish, Action<BipAnim> callbackOnLoad){
		bool isOnShow = (bipAnim == actualBipAnim && bipAnim.gameObject.activeSelf);

		// The same looped animation asked again is left running.
		if (isOnShow && isLoop && prevAnimationIsLoop) {
			if (callbackOnLoad != null) {
				callbackOnLoad (bipAnim);
			}
			return;
		}

		// A one-shot still running is replaced: it counts as finished.
		while (isExecutingSingleAnim) {
			finishSingleAnim ();
		}

		this.actualBipAnim = bipAnim;
		prevAnimationPrefabName = prefabName;
		prevAnimationIsLoop = isLoop;

		foreach (BipAnim item in cacheBipAnims.Values) {
			if (item != null && item != bipAnim) {
				item.gameObject.SetActive (false);
			}
		}

		if (!isLoop) {
			isExecutingSingleAnim = true;
			singleBipAnim = bipAnim;
			lastCallback = callbackFinish;
			bipAnim.callbackFinishAnim -= this.onFinishAnim;
			bipAnim.callbackFinishAnim += this.onFinishAnim;
		}

		// A one-shot asked again starts over; a one-shot turned looped keeps running.
		if (isOnShow && !isLoop) {
			bipAnim.gameObject.SetActive (false);
		}
		bipAnim.gameObject.SetActive (true);

		// An animation left frozen (pause, pauseRandom) plays again when shown.
		if (bipAnim.animator != null) {
			if (bipAnim.animator.speed <= 0) {
				bipAnim.animator.speed = 1;
			}
			actualBipAnimSpeed = bipAnim.animator.speed;
		} else {
			actualBipAnimSpeed = 1;
		}

		Debug.Log ("Hemos cambiado la animación a: " + prefabName);

		if (callbackOnLoad != null) {
			callbackOnLoad (bipAnim);
		}
	}

	void onFinishAnim(BipAnim bBoyAnim){
		bBoyAnim.callbackFinishAnim -= this.onFinishAnim;
		if (bBoyAnim != singleBipAnim || !isExecutingSingleAnim) {
			return;
		}
		finishSingleAnim ();
	}

	/// <summary>
	/// Clears the one-shot before its callback runs, so the callback may start another animation.
	/// </summary>
	void finishSingleAnim(){
		if (singleBipAnim != null) {
			singleBipAnim.callbackFinishAnim -= this.onFinishAnim;
		}
		isExecutingSingleAnim = false;
		singleBipAnim = null;
		Action<bool> callback = lastCallback;
		lastCallback = null;
		if (callback != null) {
			callback (true);
		}
	}

	public void pause(){
		if (actualBipAnim != null && actualBipAnim.animator != null) {
			actualBipAnim.animator.speed = 0;
		}
	}

	public void resume(){
		if (actualBipAnim != null && actualBipAnim.animator != null) {
			actualBipAnim.animator.speed = actualBipAnimSpeed;
		}
	}

	/// <summary>
	/// NGUI press on the pet. A press is ignored while touches are blocked; the release of an
	/// accepted press always reaches the room, so a laugh never stays on.
	/// </summary>
	void OnPress(bool isDown){
		if (isDown) {
			if (isBlockTouches || isTouchingBip) {
				return;
			}
			isTouchingBip = true;
			if (baseController != null && baseController.activeRoom != null) {
				baseController.activeRoom.onDownBip ();
			}
		} else {
			if (!isTouchingBip) {
				return;
			}
			isTouchingBip = false;
			if (baseController != null && baseController.activeRoom != null) {
				baseController.activeRoom.onReleaseBip ();
			}
		}
	}
}
