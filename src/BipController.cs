/*
 * Chooses which of a character's BipAnim objects is shown and hides the rest. Awake gathers the
 * animations into arrayAnims, reads the shared CharacterVO from CharacterProxy and calls
 * testIdleCharacter, which maps the character's need percentages to a looping animation.
 * activateAnimByBipAnim deactivates every listed animation before enabling the chosen one. A
 * non-looping choice blocks further idle checks until its BipAnim raises callbackFinishAnim, which
 * clears the block and invokes the stored callback. pause and resume zero and restore the active
 * Animator's speed.
 */
using UnityEngine;

public class BipController : MonoBehaviour {

	public BipAnim animIdleGood;
	public BipAnim animIdleMed;
	public BipAnim animIdleBad;
	public BipAnim animIdleVeryBad;
	public BipAnim animGenericNegative;
	public BipAnim animHungryBad;
	public BipAnim animShowerBad;
	public BipAnim animShowerBadNegative;
	public BipAnim animSleepBad;
	public BipAnim animSleepBedIn;
	public BipAnim animSleepBedOut;
	public BipAnim animSleeping;

	public bool isShowerBad;
	public bool isSleepBad;
	public bool isHungryBad;


	public System.Collections.Generic.List<BipAnim> arrayAnims;
	int posAnim;
	public BipAnim actualBipAnim;
	public float actualBipAnimSpeed;
	private bool isExecutingSingleAnim;
	CharacterVO characterVO;

	void Awake () {
		// Any animation missing from this list stays active when another one is chosen.
		arrayAnims = new System.Collections.Generic.List<BipAnim> ();
		arrayAnims.Add (animIdleGood);
		arrayAnims.Add (animIdleMed);
		arrayAnims.Add (animIdleBad);
		arrayAnims.Add (animIdleVeryBad);
		arrayAnims.Add (animGenericNegative);
		arrayAnims.Add (animHungryBad);
		arrayAnims.Add (animShowerBad);
		arrayAnims.Add (animSleepBad);
		arrayAnims.Add (animShowerBadNegative);
		arrayAnims.Add (animSleepBedIn);
		arrayAnims.Add (animSleepBedOut);
		arrayAnims.Add (animSleeping);
		// Creates the CharacterProxy singleton if absent; the VO read here is the proxy's object,
		// so later checks see its decayed values.
		characterVO = CharacterProxy.GetInstance ().characterVO;


		testIdleCharacter ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void launchAnim(){
	}

	/// <summary>
	/// force lets a caller replace a one-shot animation that is still running; without it the check
	/// waits until that animation finishes.
	/// </summary>
	public void testIdleCharacter(bool force=false){

		if (isExecutingSingleAnim && !force)
			return;

		// Checked in this order: shower, then sleep, then hunger; values at the 12.5 floor mean bad.
		if (characterVO.showerPercentage <= 12.5) {
			isShowerBad = true;
			isSleepBad = false;
			isHungryBad = false;
			activateAnimByBipAnim (animShowerBad, true);
		} else if (characterVO.sleepPercentage <= 12.5) {
			isShowerBad = false;
			isSleepBad = true;
			isHungryBad = false;
			activateAnimByBipAnim (animSleepBad, true);
		} else if (characterVO.hungryPercentage <= 12.5) {
			isShowerBad = false;
			isSleepBad = false;
			isHungryBad = true;
			activateAnimByBipAnim (animHungryBad, true);
		} else {
			isShowerBad = false;
			isSleepBad = false;
			isHungryBad = false;

			// Example: music 90 and happy 60 average 75, which falls in the over-45 band and picks
			// animIdleMed. Exactly 80 also lands there, since the tests are strict.
			var media = (characterVO.musicPercentage + characterVO.happyPercentage) / 2f;
		
			if(media > 80){
				activateAnimByBipAnim(animIdleGood, true);
			}else if(media > 45){
				activateAnimByBipAnim(animIdleMed, true);
			}else if(media > 15){
				activateAnimByBipAnim(animIdleBad, true);
			}else{
				activateAnimByBipAnim(animIdleVeryBad, true);			
			}

		}
	}

	public void activateAnimByBipAnim(BipAnim bBoyAnim, bool isLoop=true, System.Action<bool> callback=null){
		// Asking for the animation already shown returns at once, so the loop flag and callback of
		// that call are dropped.
		if (bBoyAnim.transform.gameObject.activeInHierarchy) {
			return;
		}
		// Only one callback is kept; a newer call replaces one still waiting.
		lastCallback = callback;
		this.actualBipAnim = bBoyAnim;
		foreach (BipAnim item in arrayAnims) {
			item.transform.gameObject.SetActive(false);
		}

		if (!isLoop) {
			isExecutingSingleAnim = true;
			// The handler is unsubscribed again in onFinishAnim, so each one-shot run fires it
			// once.
			bBoyAnim.callbackFinishAnim += this.onFinishAnim;
		}
		bBoyAnim.transform.gameObject.SetActive (true);

		// The speed captured here is what resume restores after pause sets it to zero.
		if (actualBipAnim.animator != null)
			actualBipAnimSpeed = actualBipAnim.animator.speed;
		else {
			actualBipAnimSpeed = 1;
		}

		Debug.Log ("Hemos cambiado la animación a: " + bBoyAnim.gameObject.name);
	}

	System.Action<bool> lastCallback;


	void onFinishAnim(BipAnim bBoyAnim){
		isExecutingSingleAnim = false;
		bBoyAnim.callbackFinishAnim -= this.onFinishAnim;
		if (lastCallback != null) {
			lastCallback (true);
		}
	}

	public void pause(){
		if (actualBipAnim.animator != null) {
			actualBipAnim.animator.speed = 0;
		}
	}

	public void resume(){
		if (actualBipAnim.animator != null) {
			actualBipAnim.animator.speed = actualBipAnimSpeed;
		}
	}

	void OnDestroy()
	{
	}

	
}
