/*
 * End-of-game popup: on Start it plays a sound and animates in, and setPuntuation fills the score
 * labels. Its buttons raise exit, continue or restart events for the owner. Only continue animates
 * out and destroys the popup before its event fires; exit and restart leave the popup in place for
 * the listener.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class PopupGameFinish : MonoBehaviour
{

	public delegate void EventHandler ();

	public event EventHandler callbackOnExit;
	public event EventHandler callbackOnContinue;
	public event EventHandler callbackOnRestart;

	public UI2DSprite background;

	public Transform window;

	public Transform newRecordTransform;
	public UILabel labelBestPuntuation;
	public UILabel labelPuntuation;

	public AudioClip soundInitWindow;

	Transform cachedTransform;
	public Transform transform{ get { if (cachedTransform == null) { cachedTransform = GetComponent<Transform> (); } return cachedTransform; } }

	void Start ()
	{
		animaIn ();
	}
	
	void animaIn ()
	{
		SoundManager.GetInstance ().PlaySound (soundInitWindow, 1, 1);
		
		// With From(), the background fades up from alpha 0 and the window moves up from y -20 to
		// where it was placed.
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).From ();
		
		
		window.DOMove (new Vector3 (window.localPosition.x, -20, window.localPosition.z), 0.5f).From ().SetEase(Ease.OutBack);
	}
	
	void animaOut (Action<bool> callback = null)
	{
		
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).SetDelay (0.4f);
		
		// The popup is destroyed and the callback is run when the 0.4 s window move completes.
		window.DOMove (new Vector3(window.localPosition.x, -20, window.localPosition.z), 0.4f).SetEase(Ease.InBack).OnComplete (() => {
			Destroy (this.gameObject);
			if (callback != null) {
				callback (true);
			}
		});
	}

	public void setPuntuation(string puntuationString, string bestPuntuationString, bool isRecord){
		this.labelPuntuation.text = puntuationString;
		this.labelBestPuntuation.text =  "Mejor puntuacion: " + bestPuntuationString;

		// A new record hides the best-score label and shows the record marker in its place.
		if (isRecord) {
			labelBestPuntuation.gameObject.SetActive(false);
			newRecordTransform.gameObject.SetActive(true);
		}

	}

	public void onPressRestart ()
	{
		if (callbackOnRestart != null) {
			callbackOnRestart ();
		}
	}

	public void onPressResume ()
	{
		animaOut (delegate(bool success) {
			if (callbackOnContinue != null) {
				callbackOnContinue ();
			}
		});
		
	}

	public void onPressExit ()
	{
		if (callbackOnExit != null) {
			callbackOnExit ();
		}
		
	}
}
