/*
 * Takes a screenshot when the camera button is pressed. A coroutine waits for the frame to finish
 * rendering, blocks touches, plays the shutter sound and captures. After one second it unblocks
 * touches and shares the capture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeaderController : MonoBehaviour
{
	public TempController baseController;

	ScreenCapture screenCapture;

	public ButtonsPercentageController buttonsPercentageController;

	public AudioClip photoAudio;
	// Use this for initialization
	void Start ()
	{
		screenCapture = GetComponent<ScreenCapture> ();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void pressCamera ()
	{
		StartCoroutine (waitForPhoto ());
	}


	public IEnumerator waitForPhoto ()
	{
		yield return new WaitForEndOfFrame ();

		baseController.blockAllTouches ();

		SoundManager.GetInstance ().PlaySound (photoAudio, 1, 1);

		screenCapture.take ();

		yield return new WaitForSeconds (1);

		baseController.unblockAllTouches ();

		screenCapture.shareLastTake ();
	}
}
