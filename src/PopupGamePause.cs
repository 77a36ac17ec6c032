/*
 * Pause popup: on Start it anchors its window to the root panel and slides in. Settings and
 * restart fire their events at once. Resume and exit first slide the window up, fade out and
 * destroy the popup, then fire theirs.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class PopupGamePause : MonoBehaviour
{
	public delegate void EventHandler ();
	
	public event EventHandler callbackOnExit;
	public event EventHandler callbackOnContinue;
	public event EventHandler callbackOnRestart;
	public event EventHandler callbackOnSettings;

	public UI2DSprite background;

	public Transform window;

	Transform cachedTransform;
	public Transform transform{ get { if (cachedTransform == null) { cachedTransform = GetComponent<Transform> (); } return cachedTransform; } }

	void Start ()
	{
		UI2DSprite uiWindow = window.GetComponent<UI2DSprite> ();
		
		UIPanel panel = NGUITools.GetRoot (gameObject).GetComponent<UIPanel> ();
		
		uiWindow.leftAnchor.target = panel.transform;
		uiWindow.rightAnchor.target = panel.transform;
		animaIn ();
	}
	
	void animaIn ()
	{
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).From ();
		
		
		// With From(), the window drops into place from 3 units above, and the background fades up
		// from alpha 0.
		window.DOMove (new Vector3(window.position.x, window.position.y + 3, window.position.z), 0.5f).From ();
	}
	
	void animaOut (Action<bool> callback = null)
	{
		
		
		window.DOMove (new Vector3(window.position.x, window.position.y + 3, window.position.z), 0.4f);
		
		// The popup is destroyed and the callback is run when the 0.4 s fade ends, alongside the
		// 0.4 s window move.
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).OnComplete (() => {
			Destroy (this.gameObject);
			if (callback != null) {
				callback (true);
			}
		});
	}

	public void onPressSettings ()
	{
		if (callbackOnSettings != null) {
			callbackOnSettings ();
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

	public void onPressRestart ()
	{
		if (callbackOnRestart != null) {
			callbackOnRestart ();
		}
	}

	public void onPressExit ()
	{
		animaOut (delegate(bool success) {
			if (callbackOnExit != null) {
				callbackOnExit ();
			}
		});
		
	}
}
