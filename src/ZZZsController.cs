/*
 * Runs a field of floating notes that the player pops by touch. init builds a pool of inactive
 * notes, ten per sprite, plus four explosions. launchNotes starts two spawn chains that move notes
 * from the pool onto the screen, and Update drifts them upward in a sine sway. A note goes back to
 * the pool when it passes the top, when it is touched, or when stopNotes runs. stopsCount ties
 * each chain to the launch that started it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// State of one pooled note; active is true only while the note is on screen.
/// </summary>
public class ZZZSO {
	public SpriteRenderer sprite;
	public float velocity;
	public Transform transform;
	public GameObject gameObject;
	public bool active;
	public int direction;
	public float angle = 0;
	public float amp = 0;
	public float centerY = 0;
	public float centerX = 0;
}

public class ExplosionSO {
	public Animator animator;
	public Transform transform;
	public GameObject gameObject;

	/// <summary>
	/// Waits one second, then passes this explosion to the callback, which returns it to the pool.
	/// </summary>
	public IEnumerator launchExitCallback(Action<ExplosionSO> callback = null) {
		yield return new WaitForSeconds(1f);
		if (callback != null) {
			callback (this);
		}
	}
}

public class ZZZsController : MonoBehaviour {
	public delegate void EventHandler();
	public event EventHandler callbackOnExplote;
	private Transform cachedTransform;
	public Transform contentTemplates;
	public ParticleSystem particleBubble;
	public Sprite[] arrayBigSprites;
	private List<ZZZSO> arrayBigTemplates;
	private List<ZZZSO> arrayBigSO;
	/// <summary>
	/// Cap on notes on screen at once; spawns are skipped while it is reached.
	/// </summary>
	private int maxBigSprites = 20;

	public AudioClip touchZSound;
	public Transform templateExplosion;
	private List<ExplosionSO> arrayExplosionTemplates;
	private List<ExplosionSO> arrayExplosionInScreen;

	public Transform transform {
		get {
			if (cachedTransform == null) { 
				cachedTransform = GetComponent <Transform>();
			}
			return cachedTransform;
		}
	}

	void Start () {
		init ();
	}
	
	public void init(){ 
		arrayBigTemplates = new List<ZZZSO> ();
		arrayBigSO = new List<ZZZSO> ();


		// Ten copies of each sprite; with 3 sprites that makes 30 pooled notes.
		for (int i = 0; i < 10; i++) {
			for (int j = 0; j < arrayBigSprites.Length; j++) {
				GameObject go = new GameObject ("note");
				go.name = "note";
				go.transform.parent = contentTemplates;
				SpriteRenderer s = go.AddComponent<SpriteRenderer> ();
				BoxCollider2D b = go.AddComponent<BoxCollider2D> ();
				b.size = new Vector2 (2,2);
				ZZZSO so = new ZZZSO ();
				so.gameObject = go;
				so.transform = go.transform;
				so.sprite = s;
				so.sprite.sprite = arrayBigSprites [j];
				so.velocity = 5;
				arrayBigTemplates.Add (so);
			}
		}

		EasyTouch.On_TouchStart += On_TouchStart;
		arrayExplosionTemplates = new List<ExplosionSO> ();
		arrayExplosionInScreen = new List<ExplosionSO> ();
		for (int i = 0; i < 4; i++) {
			Transform t = Transform.Instantiate (templateExplosion);
			t.parent = contentTemplates;
			t.localScale = new Vector3 (1, 1, 0);
			ExplosionSO e = new ExplosionSO ();
			e.transform = t;
			e.gameObject = t.gameObject;
			e.animator = t.GetComponent<Animator> ();
			e.gameObject.name = "explosion_zzz";
			arrayExplosionTemplates.Add (e);
		}
		particleBubble.enableEmission = false;
	}

	private void On_TouchStart(Gesture gesture) {
		if (gesture.pickedObject != null) {
			for (int i = 0; i < arrayBigSO.Count; i++) {
				if (gesture.pickedObject == arrayBigSO [i].gameObject) {
					// Removal happens in the coroutine after the frame ends, so arrayBigSO is not
					// changed while this loop iterates over it.
					StartCoroutine(removeZ (arrayBigSO [i]));
				}
			}
		}
	}

	IEnumerator removeZ (ZZZSO so) {
		yield return new WaitForEndOfFrame ();
		// A note already back in the pool (past the top, stopped, or touched twice this frame)
		// is not popped again.
		if (!so.active) {
			yield break;
		}
		Debug.Log ("so.transform.position: " + so.transform.position);
		// If all four explosions are showing, the note gets no explosion but is still returned,
		// reported and voiced.
		if (arrayExplosionTemplates.Count > 0) {
			ExplosionSO explosionSO = arrayExplosionTemplates [0];
			arrayExplosionTemplates.Remove (explosionSO);
			arrayExplosionInScreen.Add (explosionSO);
			explosionSO.transform.parent = transform;
			explosionSO.gameObject.SetActive (true);
			explosionSO.animator.Play ("explosion_animation");
			// The explosion is moved to the note's spot, and one bubble particle is emitted there.
			explosionSO.transform.localPosition = so.transform.localPosition;
			particleBubble.transform.localPosition = so.transform.localPosition;
			if (particleBubble.isPlaying) {
				particleBubble.Emit (1);
			} else {
				particleBubble.enableEmission = true;
				particleBubble.Emit (1);
			}
			StartCoroutine (explosionSO.launchExitCallback((ExplosionSO soReturn) => {
				// Emission is turned off when any explosion finishes, even if another one is still
				// playing.
				particleBubble.enableEmission = false;
				if (soReturn != null) {
					arrayExplosionTemplates.Add(soReturn);
					arrayExplosionInScreen.Remove (soReturn);
					soReturn.transform.parent = contentTemplates;
					soReturn.gameObject.SetActive (false);
				}
			}));
		}
		so.active = false;
		so.transform.parent = contentTemplates;
		arrayBigTemplates.Add (so);
		arrayBigSO.Remove (so);
		// The event fires once per popped note, whether or not an explosion was free.
		if (callbackOnExplote != null) {
			callbackOnExplote ();
		}
		SoundManager.GetInstance().PlaySound(touchZSound, 1.0f, 1.0f);
	}

	void OnDisable(){
	}

	void OnDestroy(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	public void stopNotes() {
		stopNotes (null);
	}

	public void stopNotes(Action callback) {
		// isBlock is set and the stop counted before the null check, so pending launchBig chains
		// stop even if notes were never launched, or launched again before their next check.
		isBlock = true;
		stopsCount++;
		// Before init the lists do not exist, so nothing is returned and the callback does not
		// run.
		if (arrayBigSO == null) {
			return;
		}
		foreach (ZZZSO so in arrayBigSO) {
			so.active = false;
			so.transform.parent = contentTemplates;
		}
		arrayBigTemplates.AddRange (arrayBigSO);
		arrayBigSO = new List<ZZZSO> ();
		if (callback != null) {
			callback.Invoke ();
		}
	}

	private bool isBlock;
	private int stopsCount;

	public void launchNotes() {
		isBlock = false;
		// The first chain spawns at once and the second after 2, 3 or 4 s, because the int Range
		// excludes 5; both chains capture the current stopsCount.
		arrayBigSO = new List<ZZZSO> ();
		StartCoroutine (launchBig (0, stopsCount));
		StartCoroutine (launchBig (UnityEngine.Random.Range (2, 5), stopsCount));
	}

	/// <summary>
	/// Each run spawns at most one note and schedules itself again 0.4 to 0.6 s later. The chain
	/// ends when isBlock is set or stopNotes has run since the chain was launched.
	/// </summary>
	IEnumerator launchBig (float time, int stops) {
		if (isBlock || stops != stopsCount) {
			yield break;
		}
		yield return new WaitForSeconds (time);
		if (isBlock || stops != stopsCount) {
			yield break;
		}
		// With 20 notes on screen or an empty pool, this run spawns nothing but still schedules
		// the next run.
		if (arrayBigSO.Count < maxBigSprites && arrayBigTemplates.Count > 0) {
			ZZZSO so = arrayBigTemplates [UnityEngine.Random.Range (0, arrayBigTemplates.Count)];
			arrayBigTemplates.Remove (so);
			so.transform.parent = transform;
			so.velocity = UnityEngine.Random.Range (0.03f, 0.06f);
			so.active = true;
			so.direction = -1;
			so.angle = UnityEngine.Random.Range(0,20);
			so.amp = 2f;
			so.centerX = 0;
			arrayBigSO.Add (so);
			so.transform.localScale = new Vector3 (2, 2, 1);
			Vector3 pos = so.transform.localPosition;
			pos.x = 0;
			pos.y = -3;
			pos.z = -0.5f;
			so.transform.localPosition = pos;
			// Notes start tiny, from 0.02 to 0.1, and Update grows them toward 1.2.
			float scale = UnityEngine.Random.Range (0.02f, 0.1f);
			so.transform.localScale = new Vector3 (scale, scale, 1);
		}
		StartCoroutine (launchBig (UnityEngine.Random.Range(0.4f, 0.6f), stops));

	}

	void Update () {
		if (arrayBigSO == null) {
			return;
		}
		// Top edge of the main camera's view in world units, compared below with each note's local
		// y.
		float topY = UnityEngine.Camera.main.ViewportToWorldPoint (new Vector3(1, 1, 0)).y;
		List<ZZZSO> arrayReturn = new List<ZZZSO> ();
		foreach (ZZZSO so in arrayBigSO) {
			Vector3 posic = so.transform.localPosition;
			// x sways as sin(angle) times amp around centerX, so between -2 and 2; at 1.1 degrees
			// a frame, one full sway takes about 327 frames.
			posic.x = (Mathf.Sin (so.angle * Mathf.Deg2Rad) * so.amp) + so.centerX;
			so.angle += 1.1f;
			// direction is -1, so y rises by velocity each frame, 0.03 to 0.06 units.
			posic.y -= (so.velocity * so.direction);
			so.transform.localPosition = posic;
			if (posic.y > topY) {
				arrayReturn.Add (so);
			}
			Vector3 escscale = so.transform.localScale;
			escscale.x += 0.005f;
			escscale.y += 0.005f;
			// Growth of 0.005 a frame stops once the next step would reach 1.2; from 0.02 that
			// takes about 236 frames.
			if (escscale.x < 1.2f) {
				so.transform.localScale = escscale;
			}
		}

		// Notes are removed after the loop, because changing arrayBigSO inside its foreach would
		// throw.
		foreach (ZZZSO so in arrayReturn) {
			so.active = false;
			so.transform.parent = contentTemplates;
			arrayBigSO.Remove (so);
			arrayBigTemplates.Add (so);
		}

	}
}
