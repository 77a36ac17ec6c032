/*
 * Lists the levels of one mini-game as a horizontal scroll of items and launches the chosen one. A
 * category press rebuilds the list in generateScrollByKey, and the arrows and item taps set
 * pageScroll. onPressPlay then writes the 1-based level and game key into UserProxy's in-game data
 * before raising the Memory or Puzzle event. onPressExit clears that data, raises the exit event
 * and fades the popup out before destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopupListGamesV2 : MonoBehaviour {
	
	public delegate void EventHandler();
	/// <summary>
	/// Each event is raised only if a handler is attached.
	/// </summary>
	public event EventHandler callbackOnExit;
	public event EventHandler callbackOnPuzzle;
	public event EventHandler callbackOnMemory;
	// referencias externas
	public HeaderUserModuleController headerUserModuleController;

	// referencias  locales
	public UI2DSprite background;
	public UI2DSprite buttonClose;
	public UI2DSprite buttonPlay;
	public Transform window;
	public ScrollItemSimple templateItemSimple;
	public List<Sprite> arraySpritesLevelsMemory;
	public List<Sprite> arraySpritesLevelsPuzzle;
	public UIGrid grid;
	private UICenterOnChild gridController;
	public UIScrollView scrollView;
	/// <summary>
	/// Rebuilt on each category change; pageScroll is the zero-based index of the current item in
	/// it.
	/// </summary>
	private List<ScrollItemSimple> arrayItemsScroll;
	private int pageScroll;
	public UIButton buttonPrev;
	public UIButton buttonNext;
	public UIButton buttonCategory1;
	public UIButton buttonCategory2;
	

	// opciones 
	private string keyGameSelected;
	private Transform cachedTransform;

	public Transform transform {
		get {
			if (cachedTransform == null) {
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}
	}

	private void Start() {
		SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCNeutre1);

		UIPanel panelRoot = NGUITools.GetRoot(this.gameObject).GetComponent<UIPanel>();

		// Both sides of the close button are anchored to the root panel, not to the window.
		buttonClose.leftAnchor.target	= panelRoot.transform;
		buttonClose.rightAnchor.target	= panelRoot.transform;
		// buscamos partes criticas
		gridController = grid.GetComponent<UICenterOnChild>();

		// Must run before Set(true): once its toggle is on, onPressCategory1 returns without
		// building the Memory list.
		onPressCategory1();
		buttonCategory1.GetComponent<UIToggle>().Set(true);

		// animacion del window
		DOTween.To(()=> background.alpha, alpha => background.alpha = alpha, 0f, 0.5f).From();
	}

	private void OnDestroy() {
	}

	public void generateScrollByKey(string keyGame) {
		List<Sprite> arraySprites = null;

		// Unknown keys fall back to the Memory sprites, just as onPressPlay falls back to the
		// Memory event.
		switch (keyGame) {
			case CommonConstants.kUserGameMemory: {
				arraySprites	= arraySpritesLevelsMemory;
			} break;

			case CommonConstants.kUserGamePuzzle: {
				arraySprites	= arraySpritesLevelsPuzzle;
			} break;

			default: {
				arraySprites	= arraySpritesLevelsMemory;
			} break;
		}

		keyGameSelected = keyGame;

		UserProxy.GetInstance().inGameDataVO.levelGameSelected = 1;
		
		// Clearing the grid and resetting the scroll before refilling makes each category change
		// open on the first level.
		NGUITools.DestroyChildren(grid.transform);
		scrollView.panel.clipOffset = new Vector2(0, 0);
		scrollView.transform.localPosition = new Vector3(0, scrollView.transform.localPosition.y, 0);
		grid.Reposition();
		grid.ConstrainWithinPanel();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
		pageScroll = 0;

		arrayItemsScroll = new List<ScrollItemSimple>();
		foreach (Sprite spriteIter in arraySprites) {
			Transform itemGO = GameObject.Instantiate(templateItemSimple.transform);
			itemGO.parent 		= grid.transform;
			itemGO.localScale	= new Vector3(1, 1, 0);
			ScrollItemSimple itemExec = itemGO.GetComponent<ScrollItemSimple>();
			itemExec.image2DSprite.sprite2D	= spriteIter;
			itemExec.image2DSprite.MakePixelPerfect();
			// EventDelegate finds the handler by this name, so renaming onPressItem breaks item
			// taps.
			itemExec.button.onClick.Add(new EventDelegate(this, "onPressItem"));

			// Numbered by position: the first sprite is titled "LEVEL 01", the twelfth "LEVEL 12".
			itemExec.labelTitle.text = "LEVEL " + (arrayItemsScroll.Count+1).ToString("00");
			arrayItemsScroll.Add(itemExec);
		}

		grid.Reposition();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();

		scrollView.panel.clipOffset = new Vector2(0, 0);
		scrollView.transform.localPosition = new Vector3(0, scrollView.transform.localPosition.y, 0);

		updateFlechas();
	}

	public void onPressItem() {
		// The tapped item's level is played, whichever page the arrows last centred.
		pageScroll = arrayItemsScroll.FindIndex(item => item.button == UIButton.current);
		onPressPlay();
	}

	public void updateScrollItems() {
		foreach (ScrollItemSimple item in arrayItemsScroll) {
		}
	}
	#region SCROLL VIEW CONTROLLERS
	/// <summary>
	/// With two or more items, prev is off on page 0 and next is off on the last page; with 4
	/// items, page 3 disables only next.
	/// </summary>
	private void updateFlechas() {
		if (arrayItemsScroll.Count <= 1) {
			buttonPrev.isEnabled = false;
			buttonNext.isEnabled = false;
		} else {
			buttonPrev.isEnabled = true;
			buttonNext.isEnabled = true;
			if (pageScroll == 0) {
				buttonPrev.isEnabled = false;
			} else if (pageScroll == arrayItemsScroll.Count-1) {
				buttonNext.isEnabled = false;
			}
		}
	}

	/// <summary>
	/// Wraps around (page 0 of 5 goes to 4) and springs the grid to that item with strength 8.
	/// </summary>
	public void prevItem() {
		if (arrayItemsScroll.Count <= 1)				return;

		pageScroll--;
		if (pageScroll < 0) {
			pageScroll = arrayItemsScroll.Count-1;
		}

		gridController.CenterOn(arrayItemsScroll[pageScroll].transform, 8f);
		updateFlechas();
	}

	public void nextItem() {
		if (arrayItemsScroll.Count <= 1)				return;

		pageScroll++;
		if (pageScroll >= arrayItemsScroll.Count) {
			pageScroll = 0;
		}

		gridController.CenterOn(arrayItemsScroll[pageScroll].transform, 8f);
		updateFlechas();
	}
	#endregion SCROLL VIEW CONTROLLERS


	#region CATEGORIA BUTTONS
	public void onPressCategory1() {
		// si esta pulsado NO hacemos nada
		if (buttonCategory1.GetComponent<UIToggle>().value == true) 	return;

		UserProxy.GetInstance().inGameDataVO.levelGameSelected = 1;
		generateScrollByKey(CommonConstants.kUserGameMemory);
	}

	public void onPressCategory2() {
		// si esta pulsado NO hacemos nada
		if (buttonCategory2.GetComponent<UIToggle>().value == true) 	return;

		UserProxy.GetInstance().inGameDataVO.levelGameSelected = 1;
		generateScrollByKey(CommonConstants.kUserGamePuzzle);
	}
	#endregion CATEGORIA BUTTONS


	#region GENERAL BUTTONS
	/// <summary>
	/// pageScroll 2 is stored as level 3; handlers read the level and key from the shared data.
	/// </summary>
	public void onPressPlay() {
		Debug.Log("JUGAMOS EL NIVEL : " + (pageScroll+1)	+ " del juego " + keyGameSelected);
		UserProxy.GetInstance().inGameDataVO.levelGameSelected	= pageScroll+1;
		UserProxy.GetInstance().inGameDataVO.keyGameSelected	= keyGameSelected;

		switch (keyGameSelected) {
			case CommonConstants.kUserGameMemory: {
				if (callbackOnMemory != null) callbackOnMemory();
			} break;
			case CommonConstants.kUserGamePuzzle: {
				if (callbackOnPuzzle != null) callbackOnPuzzle();
			} break;
			default: {
				if (callbackOnMemory != null) callbackOnMemory();
			} break;
		}
	}
	/// <summary>
	/// The popup is destroyed only when the 0.5 s fade ends; meanwhile the window hides at once and
	/// the buttons slide away over 0.3 s (close 2 units right, play 5 units down).
	/// </summary>
	public void onPressExit() {
		UserProxy.GetInstance().inGameDataVO.levelGameSelected = 0;
		UserProxy.GetInstance().inGameDataVO.keyGameSelected = null;
		if (callbackOnExit != null)			callbackOnExit();
		DOTween.To(()=> background.alpha, alpha=> background.alpha = alpha, 0f, 0.5f).SetDelay(0).OnComplete ( () => {
			Destroy(this.gameObject);
		});
		window.gameObject.SetActive(false);
		Vector3 posItemClose	= buttonClose.transform.position;
		posItemClose.x			+= 2;
		buttonClose.transform.DOMove(posItemClose,0.3f);

		Vector3 posItemPlay	= buttonPlay.transform.position;
		posItemPlay.y			-= 5;
		buttonPlay.transform.DOMove(posItemPlay,0.3f);
	}
	#endregion GENERAL BUTTONS
}
