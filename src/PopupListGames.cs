/*
 * Game chooser popup: on Start it anchors the background and close button to the root panel and
 * animates the memory and puzzle buttons in from the sides. Presses on those buttons raise their
 * events at once. Exit sets blockButtons so later presses are ignored, then animates out, destroys
 * the popup and raises callbackOnExit.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PopupListGames : MonoBehaviour
{
	public delegate void EventHandler ();

	public event EventHandler callbackOnExit;
	public event EventHandler callbackOnPuzzle;
	public event EventHandler callbackOnMemory;

	public UI2DSprite background;

	public Transform btnMemory;
	public Transform btnPuzzle;
	public Transform btnClose;
	UI2DSprite btnCloseSprite;

	/// <summary>
	/// Set only by onPressExit; once set, every button handler returns early while the popup
	/// leaves.
	/// </summary>
	bool blockButtons;

	Transform cachedTransform;
	public Transform transform{ get { if (cachedTransform == null) { cachedTransform = GetComponent<Transform> (); } return cachedTransform; } }
	
	void Start ()
	{
		UIPanel panel = NGUITools.GetRoot (gameObject).GetComponent<UIPanel> ();

		background.leftAnchor.target = panel.transform;
		background.rightAnchor.target = panel.transform;

		btnCloseSprite = btnClose.GetComponent<UI2DSprite> ();
		

		btnCloseSprite.leftAnchor.target = panel.transform;
		btnCloseSprite.rightAnchor.target = panel.transform;

		animaIn ();
	}

	void animaIn ()
	{
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).From ();
		
		
		// With From(), each button slides in from 15 units out to its side, and the puzzle button
		// starts 0.3 s later.
		btnMemory.DOMove (new Vector3(btnMemory.position.x - 15, btnMemory.position.y, btnMemory.position.z), 0.5f).From ().SetEase(Ease.OutBack);
		btnPuzzle.DOMove (new Vector3(btnPuzzle.position.x + 15, btnPuzzle.position.y, btnPuzzle.position.z), 0.5f).From ().SetDelay (0.3f).SetEase(Ease.OutBack);
	}
	
	void animaOut (Action<bool> callback = null)
	{
		
		DOTween.To (() => background.alpha, (alpha) => {
			background.alpha = alpha;
		}, 0, 0.4f).SetDelay (0.4f);

		btnMemory.DOMove (new Vector3(btnMemory.position.x - 15, btnMemory.position.y, btnMemory.position.z), 0.5f).SetEase(Ease.OutBack);
		
		// The puzzle move ends last, at 0.3 s delay plus 0.5 s, so its completion destroys the
		// popup; the background fade also ends at 0.8 s.
		btnPuzzle.DOMove (new Vector3(btnPuzzle.position.x + 15, btnPuzzle.position.y, btnPuzzle.position.z), 0.5f).SetDelay (0.3f).SetEase(Ease.OutBack).OnComplete (() => {
			Destroy (this.gameObject);
			if (callback != null) {
				callback (true);
			}
		});

		var btnCloseMove = btnClose.position;
		btnCloseMove.x += 2;

		btnClose.DOMove (btnCloseMove, 0.3f);
	}

	public void onPressPuzzle ()
	{
		if (blockButtons) {
			return;
		}

		if (callbackOnPuzzle != null) {
			callbackOnPuzzle ();
		}
		
	}

	public void onPressMemory ()
	{
		if (blockButtons) {
			return;
		}
		if (callbackOnMemory != null) {
			callbackOnMemory ();
		}
	}

	public void onPressExit ()
	{
		if (blockButtons) {
			return;
		}

		blockButtons = true;
		animaOut (delegate(bool success) {
			if (callbackOnExit != null) {
				callbackOnExit ();
			}
		});
		
	}
}
