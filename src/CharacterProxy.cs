/*
 * Owns the persistent character state through a lazily created singleton that survives scene
 * loads. GetInstance builds a GameObject, adds this component and calls initData. initData loads
 * CharacterVO from PlayerPrefs and starts three coroutines: one immediate decay pass, a repeating
 * decay pass and a repeating autosave. Decay uses wall-clock time since dateUpdate, so time spent
 * with the app closed also counts on the next start. Decay and the remove methods clamp
 * percentages at a floor of 12.5; the add methods clamp at 100 and save immediately.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.CompilerServices;

public class CharacterProxy : MonoBehaviour {

 
	
	//-----------------------------------
	
	private static CharacterProxy instance;
	private static GameObject container;

	public CharacterVO characterVO;


	//------------------------------------
	
	public static CharacterProxy GetInstance()
	{
		// Unity's bool conversion on Object also treats a destroyed instance as missing, so a new
		// one is built.
		if (!instance)
		{
			container = new GameObject();
			container.name = "CharacterProxy";
			instance = container.AddComponent(typeof(CharacterProxy)) as CharacterProxy;
			// AddComponent has already run Awake, so DontDestroyOnLoad is in place before initData
			// starts the coroutines.
			instance.initData();
			
		}
		return instance;
	}

	
	public delegate void EventHandler(int kStateCharacter);
	public event EventHandler callbackOnChangeState;
	
	//--------------------------------------
	// Awake / Start
	//--------------------------------------
	
	void Awake()
	{
		DontDestroyOnLoad(this);
	}


	private void initData()
	{
		loadCharacterVO ();

		// The zero-delay run applies offline decay once at start and does not reschedule, because
		// listenCharacter repeats only when its delay is positive.
		StartCoroutine(listenCharacter(0f));
		StartCoroutine(listenCharacter(CommonConstants.CHARACTER_DELAY_STATE_TEST_IN_SECONDS));
		StartCoroutine(delayAutoSaveCharacterData(CommonConstants.CHARACTER_DELAY_AUTOSAVE_IN_SECONDS));
	}

	public void saveCharacterVO()
	{
		
		PlayerPrefsSerializer.Save<CharacterVO>("characterVO", this.characterVO);
		Debug.Log("_ _ _ _ _ _ _ _ _ _ _ _ _ SAVE Character VO _ _ _ _ _ _ _ _ _ _ _ _ _ _"); 
	}

	private void loadCharacterVO()
	{


		// Returns null when no key is stored, which triggers the fresh VO below; an unreadable
		// stored string makes Load throw instead.
		characterVO = PlayerPrefsSerializer.Load<CharacterVO> ("characterVO");
	

		if (characterVO == null) {
			characterVO = new CharacterVO ();
			Debug.Log ("_ _ _ _ _ _ _ _ _ _ _ _ _ NEW Character VO _ _ _ _ _ _ _ _ _ _ _ _ _ _");
		} else {
			Debug.Log ("_ _ _ _ _ _ _ _ _ _ _ _ _ LOAD Character VO _ _ _ _ _ _ _ _ _ _ _ _ _ _");
		}


	}
	

	/// <summary>
	/// Starts a new copy of itself after each save, so saving repeats every waitTimeInSeconds for
	/// as long as this object lives.
	/// </summary>
	private IEnumerator delayAutoSaveCharacterData(float waitTimeInSeconds)
	{
		yield return new WaitForSeconds(waitTimeInSeconds);
		this.saveCharacterVO();
		StartCoroutine (delayAutoSaveCharacterData (waitTimeInSeconds));
	}

	private IEnumerator listenCharacter(float waitTimeInSeconds){
		yield return new WaitForSeconds (waitTimeInSeconds);

		// A fresh VO holds MinValue; stamping it with now makes the first elapsed interval zero
		// rather than centuries.
		if (characterVO.dateUpdate == System.DateTime.MinValue) {
			characterVO.dateUpdate = DateTime.Now;			
		}

		// Example: with a 0.1 per-second music rate and 120 s since the last stamp, music drops by
		// 12 before clamping.
		System.TimeSpan difTime = DateTime.Now - characterVO.dateUpdate;
		float difSeconds = (float) difTime.TotalSeconds;

		// Each need decays only while its matching activity flag is off; happy also pauses while
		// playing, dancing or laughing.
		if (!characterVO.isDancing) {
			characterVO.musicPercentage -= CommonConstants.FORCE_WEAR_MUSIC_BY_SECOND * difSeconds;
		}

		if (!characterVO.isPlaying && !characterVO.isDancing && !characterVO.isLaught) {
			characterVO.happyPercentage -= CommonConstants.FORCE_WEAR_HAPPY_BY_SECOND * difSeconds;
		}

		if (!characterVO.isShowing) {
			characterVO.showerPercentage -= CommonConstants.FORCE_WEAR_SHOWER_BY_SECOND * difSeconds;
		}

		if (!characterVO.isEating) {
			characterVO.hungryPercentage -= CommonConstants.FORCE_WEAR_HUNGRY_BY_SECOND * difSeconds;
		}

		if (!characterVO.isSleeping) {
			characterVO.sleepPercentage -= CommonConstants.FORCE_WEAR_SLEEP_BY_SECOND * difSeconds;
		}

		// Clamping after all decay keeps long absences from pushing values below 12.5, the same
		// floor BipController treats as bad.
		if (characterVO.musicPercentage < 12.5f) {
			characterVO.musicPercentage = 12.5f;
		}

		if (characterVO.happyPercentage < 12.5f) {
			characterVO.happyPercentage = 12.5f;
		}

		if (characterVO.showerPercentage < 12.5f) {
			characterVO.showerPercentage = 12.5f;
		}
		
		if (characterVO.hungryPercentage < 12.5f) {
			characterVO.hungryPercentage = 12.5f;
		}
		
		if (characterVO.sleepPercentage < 12.5f) {
			characterVO.sleepPercentage = 12.5f;
		}

		// Stamping after decay means the next pass charges only the time since this one.
		characterVO.dateUpdate = DateTime.Now;

		if (waitTimeInSeconds > 0) {
			StartCoroutine(listenCharacter(waitTimeInSeconds));
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Laughing adds a fixed amount per frame, so the gain depends on frame rate, not elapsed
		// time.
		if (characterVO.isLaught) {
			characterVO.happyPercentage += CommonConstants.FORCE_UP_LAUGHT_BY_FPS;
		}

        if (characterVO.happyPercentage > 100f) {
            characterVO.happyPercentage = 100f;
        }
	}

	/// <summary>
	/// The add methods save at once; the remove methods don't, and rely on the autosave or
	/// OnDestroy.
	/// </summary>
	public void addMusicPercentage(float percentage){
		characterVO.musicPercentage += percentage;
        if (characterVO.musicPercentage > 100f) {
            characterVO.musicPercentage = 100f;
        }
        this.saveCharacterVO();
	}

	public void addHappyPercentage(float percentage){
		characterVO.happyPercentage += percentage;
        if (characterVO.happyPercentage > 100f) {
            characterVO.happyPercentage = 100f;
        }
        this.saveCharacterVO();
	}

	public void addShowerPercentage(float percentage){
		characterVO.showerPercentage += percentage;
        if (characterVO.showerPercentage > 100f) {
            characterVO.showerPercentage = 100f;
        }
        this.saveCharacterVO();
	}
	
	public void addHungryPercentage(float percentage){
		characterVO.hungryPercentage += percentage;
        if (characterVO.hungryPercentage > 100f) {
            characterVO.hungryPercentage = 100f;
        }
        this.saveCharacterVO();
	}

	public void addSleepPercentage(float percentage){
		characterVO.sleepPercentage += percentage;
        if (characterVO.sleepPercentage > 100f) {
            characterVO.sleepPercentage = 100f;
        }
        this.saveCharacterVO();
	}

	public void removeMusicPercentage(float percentage){
		characterVO.musicPercentage -= percentage;
		if (characterVO.musicPercentage < 12.5f) {
			characterVO.musicPercentage = 12.5f;
		}
	}
	
	public void removeHappyPercentage(float percentage){
		characterVO.happyPercentage -= percentage;
		if (characterVO.happyPercentage < 12.5f) {
			characterVO.happyPercentage = 12.5f;
		}
	}
	
	public void removeShowerPercentage(float percentage){
		characterVO.showerPercentage -= percentage;
		if (characterVO.showerPercentage < 12.5f) {
			characterVO.showerPercentage = 12.5f;
		}
	}
	
	public void removeHungryPercentage(float percentage){
		characterVO.hungryPercentage -= percentage;
		if (characterVO.hungryPercentage < 12.5f) {
			characterVO.hungryPercentage = 12.5f;
		}
	}
	
	public void removeSleepPercentage(float percentage){
		characterVO.sleepPercentage -= percentage;
		if (characterVO.sleepPercentage < 12.5f) {
			characterVO.sleepPercentage = 12.5f;
		}
	}

	/// <summary>
	/// Saving here keeps changes made since the last autosave.
	/// </summary>
	private void OnDestroy()
	{ 
		saveCharacterVO();
		Debug.Log("ALSKDJLAS KJDLA SJDLAJ SLDJ ASLDJLASJDL FIN FIN FIN FIN FIN FIN FIN F");
		print("Script ButtonController was destroyed");
	}
}
