/*
 * Drives one animated character clip. Awake caches its Animator and AudioSource, and OnEnable
 * plays the background clip when auto-launch is on. launchSoundBase starts that clip on demand.
 * callbackFinishAnim lets a listener learn when finishAnim is called. pauseRandom freezes the
 * Animator for a random whole number of seconds, then restores its earlier speed.
 */
using UnityEngine;
using System.Collections;

public class BipAnim : MonoBehaviour {

	public BipDynamicController bipController;
	public Animator animator;
	public Transform objAssociatedTransform;
	public SpriteRenderer dirtSprite;
	
	private AudioSource audioSource;
	public AudioClip soundBackground;
	public bool isSoundLoop = true;
	public bool isSoundAutoLaunch = true;
	public bool isSoundForceToLaunch = true;
	
	public delegate void EventAnimHandler(BipAnim bBoyAnim);
	public event EventAnimHandler callbackFinishAnim;
	
	private Transform cachedTransform;
	
	/// <summary>
	/// Hides Component.transform with a lazily cached lookup, so repeated reads skip GetComponent.
	/// </summary>
	public new Transform transform {
		get {
			if(cachedTransform == null)
				cachedTransform = GetComponent<Transform>();
			
			return cachedTransform;
		}
	}
	
	void Awake () {
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// A looping clip stops on disable and keeps its reference, so OnEnable plays it again.
	/// </summary>
	void OnDisable(){
		if (audioSource != null && soundBackground != null && isSoundLoop) {
			audioSource.Stop ();
		}
	}
	
	void OnEnable(){
		
		if (audioSource != null && soundBackground != null && isSoundAutoLaunch) {
			audioSource.clip = soundBackground;
			if(isSoundLoop){
				audioSource.loop = true;
			}else{
				audioSource.loop = false;
			}
			audioSource.Play();
		}
	}
	
	public void launchSoundBase(){
		
		if (audioSource != null && soundBackground != null ) {
			// A clip that is already playing is restarted only when isSoundForceToLaunch is set;
			// otherwise the call does nothing.
			if(!audioSource.isPlaying || isSoundForceToLaunch){
				audioSource.clip = soundBackground;
				if(isSoundLoop){
					audioSource.loop = true;
				}else{
					audioSource.loop = false;
				}
				
				audioSource.Play();
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void finishAnim(){
		if (callbackFinishAnim != null) {
			callbackFinishAnim(this);
		}
	}
	
	public void gotoFrame(float posTime){
		// posTime is normalized, so 0.5 jumps halfway through the state on layer 0.
		animator.Play(0, 0, posTime);
	}

	/// <summary>
	/// Expects "min,max" in whole seconds, e.g. "2,5". Random.Range on ints excludes the upper
	/// bound, so that pause lasts 2, 3 or 4 seconds. A string without a comma, or with non-numbers,
	/// throws before the coroutine starts.
	/// </summary>
	public void pauseRandom(string arrToStrip){
		string[] arr = arrToStrip.Split (',');
		StartCoroutine (pauseRandomCoroutine (int.Parse (arr [0]), int.Parse (arr [1])));
	}
	
	IEnumerator pauseRandomCoroutine(int by, int to){

		// Speed is saved before zeroing so the earlier value, not zero, is restored.
		float lastSpeed = animator.speed;
		animator.speed = 0;
		var time = Random.Range (by, to);
		Debug.Log ("Lo paramos");
		yield return new WaitForSeconds(time);
		animator.speed = lastSpeed;
		Debug.Log ("Arranca de nuevo");
	}

}
