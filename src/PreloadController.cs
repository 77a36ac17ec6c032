/*
 * Drives the startup scene. It sets the frame rate, initialises DOTween and creates the user and
 * character singletons. It then cycles a row of loading circles while the base section scene loads
 * asynchronously. Once loading is done and one more second has passed, goDestroy is destroyed at
 * once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PreloadController : SceneSectionBase {

	public GameObject goDestroy;
	public SpriteRenderer[] arrayCirclesSpriteRenders;
	private int counterCircles;

	public Transform logosTransform;

	public UnityEngine.UI.Text tempText;

	// Use this for initialization
	void Awake () {
		Application.targetFrameRate = 60;
	}
	void Start () {
		DG.Tweening.DOTween.Init();

		// Called only so that these singletons are created before the next scene loads.
		UserProxy.GetInstance();
		CharacterProxy.GetInstance();

		logosTransform.gameObject.SetActive(false);
		StartCoroutine(launcherBall ());
		StartCoroutine(loadAsync (CommonConstants.SECTION_BASE));
	}

	/// <summary>
	/// Repeats the startup sequence from Start after a delay of the logo duration.
	/// </summary>
	IEnumerator hideLogos()
	{
		yield return new WaitForSeconds(CommonConstants.LOGOS_PRELOAD_DURATION_IN_SECONDS);
		logosTransform.gameObject.SetActive(false);
		StartCoroutine(launcherBall ());
		StartCoroutine(loadAsync (CommonConstants.SECTION_BASE));
	}

	/// <summary>
	/// Shows one circle at a time, moving to the next every 0.3 s and wrapping after the last one;
	/// with 4 circles the order is 0, 1, 2, 3, 0. It restarts itself, so it keeps running as long
	/// as this component can run coroutines.
	/// </summary>
	IEnumerator launcherBall()
	{
		for(int i=0;i<arrayCirclesSpriteRenders.Length;i++){
			arrayCirclesSpriteRenders[i].gameObject.SetActive(false);
		}
		if(counterCircles>=0){
			arrayCirclesSpriteRenders[counterCircles].gameObject.SetActive(true);
		}
		counterCircles++;
		yield return new WaitForSeconds(0.3f);
		if(counterCircles>(arrayCirclesSpriteRenders.Length-1)){
			counterCircles = 0;
		}

		StartCoroutine(launcherBall ());
	}

	IEnumerator loadAsync (int levelID)
	{
		yield return new WaitForSeconds(1f);
		AsyncOperation operation = Application.LoadLevelAsync(levelID);
		// Yields once per frame until the load finishes, logging progress each time.
		while (!operation.isDone)
		{
			yield return operation.isDone;
			Debug.Log("loading progress: "+ operation.progress);
		}
		yield return new WaitForSeconds(1f);
		Debug.Log("load done");
		DestroyImmediate(goDestroy);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
