/*
 * Splash step: it sets a 60 fps target and, after the configured logo duration, loads the preload
 * scene.
 */
using UnityEngine;
using System.Collections;

public class LogosInitController : MonoBehaviour
{
	public Transform logosTransform;

	// Use this for initialization
	void Start ()
	{
		Application.targetFrameRate = 60;
		StartCoroutine (hideLogos ());

	}


	IEnumerator hideLogos(){
		yield return new WaitForSeconds (CommonConstants.LOGOS_PRELOAD_DURATION_IN_SECONDS);
		Application.LoadLevel (CommonConstants.SECTION_PRELOAD);
	}
}
