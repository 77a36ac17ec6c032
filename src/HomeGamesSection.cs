/*
 * Level picker for two games. A category toggle rebuilds a horizontal scroll of level items from
 * one of two sprite lists, and arrows or a tap choose the item. onPressPlay then loads that
 * level's scene through the transition loader. pageScroll holds the current item index, and the
 * level number is that index plus 1. The game key and level are read from and written to
 * UserProxy's inGameDataVO, so when this section opens again it shows the last game and level
 * played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HomeGamesSection : SceneSectionBase
{
	public HeaderUserModuleController headerUserModuleController; 
	public delegate void EventHandler ();

	public event EventHandler callbackOnExit;
	public event EventHandler callbackOnPuzzle;
	public event EventHandler callbackOnMemory;

	public UI2DSprite background;

	public UI2DSprite buttonClose;
	public UI2DSprite buttonPlay;

	public Transform window;

	public ScrollItemSimple templateItemSimple;

	public List<Sprite> arraySpritesLevelsMemory;
	public List<Sprite> arraySpritesLevelsPuzzle;

	public UIGrid grid;
	UICenterOnChild gridController;
	public UIScrollView scrollView;
	
	List<ScrollItemSimple> arrayItemsScroll;
	int pageScroll;
	public UIButton buttonPrev;
	public UIButton buttonNext;

	public UIButton buttonCategory1;
	public UIButton buttonCategory2;

	string keyGameSelected;
	// Use this for initialization


	void Start ()
	{
		superStart();


		SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCNeutre1);

		UIPanel panel = NGUITools.GetRoot (gameObject).GetComponent<UIPanel> ();

		buttonClose.leftAnchor.target = panel.transform;
		buttonClose.rightAnchor.target = panel.transform;


		gridController = grid.GetComponent<UICenterOnChild> ();

		// A game key left by an earlier visit picks the opening category, and any other value,
		// including null after onPressExit, falls back to memory. The list is built before its
		// toggle is set on, because each category handler returns at once if its toggle is already
		// on.
		switch (UserProxy.GetInstance ().inGameDataVO.keyGameSelected) {
		case CommonConstants.kUserGameMemory:
			onPressCategory1();
			buttonCategory1.GetComponent<UIToggle>().Set(true);
			break;
		case CommonConstants.kUserGamePuzzle:
			onPressCategory2();
			buttonCategory2.GetComponent<UIToggle>().Set(true);
			break;
		default:
			onPressCategory1();
			buttonCategory1.GetComponent<UIToggle>().Set(true);
			break;
		}
	}


	/// <summary>
	/// Rebuilds the item list for a game key, using the memory sprites for unknown keys. Items are
	/// titled LEVEL 01, LEVEL 02 and so on in sprite order, and the view then scrolls to the stored
	/// level.
	/// </summary>
	public void generateScrollByKey(string keyGame){

		
		List<Sprite> arraySprites;

		switch (keyGame) {
		case CommonConstants.kUserGameMemory:
			arraySprites = arraySpritesLevelsMemory;
			break;
		case CommonConstants.kUserGamePuzzle:
			arraySprites = arraySpritesLevelsPuzzle;
			break;
		default:
			arraySprites = arraySpritesLevelsMemory;
			break;
		}

		keyGameSelected = keyGame;

		// Old items are removed and the offset and position zeroed before new items are added, so
		// the new list is laid out from its first cell.
		NGUITools.DestroyChildren(grid.transform);

		scrollView.panel.clipOffset = new Vector2 (0, 0);
		scrollView.GetComponent<Transform> ().localPosition = new Vector3 (0, scrollView.GetComponent<Transform> ().localPosition.y, 0);

		grid.Reposition();
		grid.ConstrainWithinPanel();

		scrollView.ResetPosition();
		scrollView.UpdatePosition();



		pageScroll = 0;
		arrayItemsScroll = new List<ScrollItemSimple> ();


		int contSprite = 1;
		foreach (Sprite sprite in arraySprites) {
			
			
			
			Transform item = Transform.Instantiate(templateItemSimple.transform);
			item.parent = grid.transform;
			item.localScale = new Vector3(1,1,0);
			
			ScrollItemSimple scroolItemController = item.GetComponent<ScrollItemSimple>();
			
			scroolItemController.image2DSprite.sprite2D = sprite;
			scroolItemController.image2DSprite.MakePixelPerfect ();

			// Every item calls the same handler, which finds the tapped item through
			// UIButton.current.
			scroolItemController.button.onClick.Add(new EventDelegate(this, "onPressItem"));

			scroolItemController.labelTitle.text = "LEVEL " + contSprite.ToString("00");

			contSprite ++;

			arrayItemsScroll.Add(scroolItemController);
		}
		grid.Reposition();

		scrollView.ResetPosition();
		scrollView.UpdatePosition();

		scrollView.panel.clipOffset = new Vector2 (0, 0);

		// The stored level is 1-based, and values of 1 or less, including 0 after exit, start on
		// the first item. Example: level 3 gives index 2, and with a cell width of 300 the clip
		// offset becomes 600 while the view moves to x = -600.
		int level = UserProxy.GetInstance().inGameDataVO.levelGameSelected - 1;

		if(level <= 0){
			level = 0;
		}

		pageScroll = level;

		scrollView.panel.clipOffset = new Vector2 ( level * grid.cellWidth, 0);
		scrollView.GetComponent<Transform> ().localPosition = new Vector3 ( - level * grid.cellWidth, scrollView.GetComponent<Transform> ().localPosition.y, 0);
	
		updateFlechas ();
	}



	public void onPressItem(){
		// The tapped item's level is played, whichever page the arrows last centred.
		pageScroll = arrayItemsScroll.FindIndex (item => item.button == UIButton.current);
		onPressPlay ();
	}

	public void updateScrollItems(){
		foreach (ScrollItemSimple scroolItemController in arrayItemsScroll) {
		}
	}

	/// <summary>
	/// Both arrows are off with zero or one item; otherwise only the arrow pointing past an end is
	/// off. Example: with three items, index 0 disables prev and index 2 disables next.
	/// </summary>
	void updateFlechas(){

		if (arrayItemsScroll.Count <= 1) {
			buttonPrev.isEnabled = false;
			buttonNext.isEnabled = false;
		} else {
			buttonPrev.isEnabled = true;
			buttonNext.isEnabled = true;


			if (pageScroll == 0) {
				buttonPrev.isEnabled = false;
			} else if (pageScroll == arrayItemsScroll.Count - 1) {
				buttonNext.isEnabled = false;
			}


		}
	}


	/// <summary>
	/// Steps back one item, wrapping from the first to the last, and centres it with
	/// UICenterOnChild at strength 8.
	/// </summary>
	public void prevItem(){


		if (arrayItemsScroll.Count <= 1) {
			return;
		}
		

		pageScroll--;
		if(pageScroll < 0){
			pageScroll = arrayItemsScroll.Count - 1;
		}

		gridController.CenterOn(arrayItemsScroll[pageScroll].transform, 8f);

		updateFlechas ();
	}

	public void nextItem(){
		if (arrayItemsScroll.Count <= 1) {
			return;
		}

		pageScroll++;
		if(pageScroll >= arrayItemsScroll.Count){
			pageScroll = 0;
		}

		gridController.CenterOn(arrayItemsScroll[pageScroll].transform, 8f);

		updateFlechas ();
	}


	/// <summary>
	/// Once a list exists, switching category resets the stored level to 1 so the new list opens on
	/// its first item. On the first call from Start, the stored level is kept.
	/// </summary>
	public void onPressCategory1(){

		if (buttonCategory1.GetComponent<UIToggle> ().value) {
			return;
		}

		if(arrayItemsScroll != null){
			UserProxy.GetInstance().inGameDataVO.levelGameSelected = 1;
		}

		generateScrollByKey (CommonConstants.kUserGameMemory);
	}

	public void onPressCategory2(){

		if (buttonCategory2.GetComponent<UIToggle> ().value) {
			return;
		}

		if(arrayItemsScroll != null){
			UserProxy.GetInstance().inGameDataVO.levelGameSelected = 1;
		}

		generateScrollByKey (CommonConstants.kUserGamePuzzle);
	}

	/// <summary>
	/// Stores the 1-based level and the game key, then loads the scene in the loader's callback.
	/// Levels other than 2 and 3 load the level-1 scene, and an unknown key loads memory scenes.
	/// Example: index 1 stores level 2 and loads the level-2 scene.
	/// </summary>
	public void onPressPlay(){

		Debug.Log ("JUGAMOS EL NIVEL : " + (pageScroll + 1) + " del juego " + keyGameSelected);


		UserProxy.GetInstance().inGameDataVO.levelGameSelected = pageScroll + 1;


		UserProxy.GetInstance().inGameDataVO.keyGameSelected = keyGameSelected;

		switch (keyGameSelected) {
		
		case CommonConstants.kUserGameMemory:
			transitionPreloaderController.showLoader((success) => {
				if(pageScroll + 1 == 3){
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_3);
				}else if(pageScroll + 1 == 2){
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_2);
				}else{
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
				}
			});
			break;
		case CommonConstants.kUserGamePuzzle:
			transitionPreloaderController.showLoader((success) => {
				if(pageScroll + 1 == 3){
					Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_3);
				}else if(pageScroll + 1 == 2){
					Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_2);
				}else{
					Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_1);
				}
			});
			break;
		default:
			transitionPreloaderController.showLoader((success) => {
				if(pageScroll + 1 == 3){
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_3);
				}else if(pageScroll + 1 == 2){
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_2);
				}else{
					Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
				}
			});
			break;
		}
	}

	/// <summary>
	/// Clearing the selection makes a later visit open on the memory list at its first item.
	/// </summary>
	public void onPressExit(){
		UserProxy.GetInstance().inGameDataVO.levelGameSelected = 0;
		UserProxy.GetInstance().inGameDataVO.keyGameSelected = null;

		Application.LoadLevel (CommonConstants.SECTION_PRELOAD);
	}
}
