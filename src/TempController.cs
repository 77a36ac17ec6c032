/*
 * Runs a scene of rooms that the left and right buttons cycle through as a ring, and opens popups
 * over them for the games list, the shop, the upload-level screen, the settings and a loading
 * spinner. Each popup prefab is loaded asynchronously from Resources and instantiated under
 * contentPopups, and its exit or buy callbacks are wired back to handlers here. While a popup is
 * open, the bip controller is paused. blockAllTouches and unblockAllTouches bracket every
 * transition and load, and gotoRoom slides rooms in and out with DOTween. Values in UserProxy
 * decide which buttons and tutorial steps appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class TempController : SceneSectionBase 
{
	/// <summary>
	/// Set only by blockAllTouches and unblockAllTouches. The navigation and button handlers return
	/// early while it is true.
	/// </summary>
	public bool blockTouches;
	public GameObject blockTouchesPanel;

	public ButtonsPercentageController buttonsPercentageController;
	public HeaderController headerController;
	public HeaderUserModuleController headerUserModuleController;

	public Transform circleLoaderTransform;

	/// <summary>
	/// Holds the one spinner instance. A non-null value means the spinner is on screen, so
	/// showCircleLoader never creates a second one.
	/// </summary>
	private CircleLoaderController circleLoaderController;

	//Pan Bip
	public BipDynamicController bipController;

	public Transform buttonLeftTransform;
	public Transform buttonRightTransform;

	private UIButton buttonLeft;
	private UIButton buttonRight;
	private UI2DSprite buttonLeftSprite;
	private UI2DSprite buttonRightSprite;

	public GameObject buttonShopGO;
	public GameObject buttonShopHandTutorialGO;

	public GameObject buttonGameGO;

	public List<RoomBase> arrayRooms;
	public RoomBase activeRoom;

	[HideInInspector]
	public int posRoom;

	//SONIDOS
	public AudioClip audioChangeRoom; //SND_CHANGE_ROOM

	/// <summary>
	/// Width of the first room's sprite. gotoRoom uses it to place rooms just beyond the visible
	/// edge before sliding them.
	/// </summary>
	private float widthBackgrounds;

	public Transform popupSettings;

	public GameObject panelTutorial;

	/// <summary>
	/// Set when the shop is opened before its tutorial has been marked as shown. onExitShop then
	/// sends the player to room 2.
	/// </summary>
	private bool isFirstTimeShowShop = false;

	/// <summary>
	/// The button components must be fetched before gotoRoom runs, because gotoRoom begins by
	/// calling blockAllTouches, which uses them.
	/// </summary>
	void Start()
	{
		superStart();

		UserProxy.GetInstance();
		buttonLeft = buttonLeftTransform.GetComponent<UIButton>();
		buttonRight = buttonRightTransform.GetComponent<UIButton>();
		buttonLeftSprite = buttonLeftTransform.GetComponent<UI2DSprite>();
		buttonRightSprite = buttonRightTransform.GetComponent<UI2DSprite>();

		// Below level 2 the shop and games buttons stay hidden. onExitUploadLevel reveals them
		// with an animation once the level equals 2.
		if(UserProxy.GetInstance().userVO.level<2)
		{
			buttonShopGO.SetActive(false);
			buttonGameGO.SetActive(false);
		}

		widthBackgrounds = arrayRooms[0].GetComponent<SpriteRenderer>().bounds.size.x;
		Debug.Log("Size back: "+widthBackgrounds);

		posRoom = 0;
		// activeRoom is still null here, so gotoRoom shows room 0 directly without sliding it.
		gotoRoom(posRoom, 0, null);

		testIfPendingShowUploadLevel();

		if(UserProxy.GetInstance().userVO.isShowTutorialDragBase)
		{
			Destroy(panelTutorial);
		}

	}



	/// <summary>
	/// Disables both arrow buttons and dims them to 40% alpha, shows the blocking panel and flags
	/// the bip controller. The active room's own buttons are blocked only if a room is already
	/// active.
	/// </summary>
	public void blockAllTouches()
	{
		blockTouches = true;


		if(activeRoom!=null)
		{
			activeRoom.objectsButtonsGroup.blockTouches();
		}

		blockTouchesPanel.SetActive(true);
		buttonLeft.enabled = false;
		buttonRight.enabled = false;
		buttonLeftSprite.alpha = 0.4f;
		buttonRightSprite.alpha = 0.4f;
		bipController.isBlockTouches = true;
	}

	public void unblockAllTouches()
	{
		blockTouches = false;


		if(activeRoom!=null)
		{
			activeRoom.objectsButtonsGroup.unblockTouches();
		}


		blockTouchesPanel.SetActive(false);
		buttonLeft.enabled = true;
		buttonRight.enabled = true;
		buttonLeftSprite.alpha = 1f;
		buttonRightSprite.alpha = 1f;
		bipController.isBlockTouches = false;
	}

	public void nextSection()
	{
		if(blockTouches)
		{
			return;
		}

		// Wraps past the end of the list. With four rooms, position 3 becomes 0. Direction 1 makes
		// the new room slide in from the right.
		posRoom +=1;
		if(posRoom > arrayRooms.Count-1 )
		{
			posRoom = 0;
		}

		gotoRoom(posRoom, 1, null);
	}

	public void prevSection()
	{
		if(blockTouches)
		{
			return;
		}

		posRoom-=1;
		// Wraps from 0 to the last index. Direction -1 makes the new room enter from the left.
		if(posRoom < 0)
		{
			posRoom = arrayRooms.Count-1;
		}
		gotoRoom(posRoom, -1, null);
	}

	public void onPressButtonGames()
	{
		if(blockTouches)
		{
			return;
		}

		launchListGames();

	}

	public void onPressButtonShop()
	{
		if(blockTouches)
		{
			return;
		}
		launchShop();
	}

	/// <summary>
	/// Unlike the other launchers, this one does not check blockTouches and does not track the
	/// popup it creates.
	/// </summary>
	public void launchSettings()
	{
		Transform popupTransform = Instantiate(popupSettings, contentPopups.position, contentPopups.rotation);
		popupTransform.parent = contentPopups;		
		popupTransform.localScale = new Vector3(1f, 1f, 0f);
	}

	public void showCircleLoader()
	{
		if(circleLoaderController!=null)
		{
			return;
		}

		Transform popupTransform = Instantiate(circleLoaderTransform, contentPopups.position, contentPopups.rotation);
		popupTransform.parent = contentPopups;		
		popupTransform.localScale = new Vector3(1f, 1f, 0f);
		circleLoaderController = popupTransform.GetComponent<CircleLoaderController>();
	}

	public void hideCircleLoader()
	{
		if(circleLoaderController!=null)
		{
			Destroy(circleLoaderController.gameObject);
			circleLoaderController = null;
		}
	}

	/// <summary>
	/// Clears the room's selection and then loads the games scene once the preloader reports back.
	/// The success flag is ignored.
	/// </summary>
	public void launchListGames()
	{
			activeRoom.objectsButtonsGroup.unselectAll();
			transitionPreloaderController.showLoader(delegate(bool success) 
			{
				Application.LoadLevel(CommonConstants.SECTION_HOME_GAMES);
			});
	}

	/// <summary>
	/// Blocks input, waits for the prefab plus one extra second, removes the spinner, hides the bip
	/// character, pauses and opens the popup. Touches are unblocked only after all three callbacks
	/// are wired.
	/// </summary>
	private IEnumerator loadListGames()
	{
		blockAllTouches();
		ResourceRequest request = Resources.LoadAsync<GameObject>("Prefabs/popup_list_games");
		yield return request;

		yield return new WaitForSeconds(1f);
		hideCircleLoader();

		bipController.gameObject.SetActive(false);

		pause();
		Transform popupTransform = Instantiate((request.asset as GameObject).transform, contentPopups.position, contentPopups.rotation);
		popupTransform.parent = contentPopups;		
		popupTransform.localScale = new Vector3(1f, 1f, 0f);
		PopupListGamesV2 controller = popupTransform.GetComponent<PopupListGamesV2>();
		controller.callbackOnMemory +=onLaunchGameMemory;
		controller.callbackOnPuzzle +=onLaunchGamePuzzle;
		controller.callbackOnExit +=onExitListGames;
		unblockAllTouches();

	}

	private void onLaunchGameMemory()
	{
		transitionPreloaderController.showLoader(delegate(bool success) 
		{
			// A selected level of 3 or 2 picks that level's scene. Any other value, including 0,
			// falls through to level 1.
			if(UserProxy.GetInstance().inGameDataVO.levelGameSelected==3)
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_3);
			}
			else if(UserProxy.GetInstance().inGameDataVO.levelGameSelected==2)
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_2);
			}
			else
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
			}

		});

	}

	private void onLaunchGamePuzzle()
	{
		transitionPreloaderController.showLoader(delegate(bool success) 
		{
			if(UserProxy.GetInstance().inGameDataVO.levelGameSelected==3)
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_3);
			}
			else if(UserProxy.GetInstance().inGameDataVO.levelGameSelected==2)
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_2);
			}
			else
			{
				Application.LoadLevel(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_1);
			}
			
		});
	}

	/// <summary>
	/// Undoes what loadListGames did, restarts the room's background music and then checks for a
	/// pending upload-level popup.
	/// </summary>
	private void onExitListGames()
	{
		bipController.gameObject.SetActive(true);
		resume();
		SoundManager.GetInstance().PlayMusic(activeRoom.audioBaseBackground, 1f, true, true, 0f);
		testIfPendingShowUploadLevel();
	}

	public void launchShop()
	{
		// Hides the hand hint and kills its looping scale tween so that it stops running in the
		// background.
		if(buttonShopHandTutorialGO.activeInHierarchy)
		{
			buttonShopHandTutorialGO.SetActive(false);
			DOTween.Kill(buttonShopHandTutorialGO.transform);
		}

		if(UserProxy.GetInstance().userVO.isShowTutorialShop==false)
		{
			isFirstTimeShowShop = true;
		}
		activeRoom.objectsButtonsGroup.unselectAll();
		showCircleLoader();
		StartCoroutine(loadShop());
	}

	/// <summary>
	/// Follows the same order as the other loaders: block, wait for the asset plus 0.5 s, hide the
	/// spinner, pause, then instantiate and wire. The popup also receives the room name and the
	/// header module, and the room is told a window now covers it.
	/// </summary>
	private IEnumerator loadShop()
	{
		blockAllTouches();
		ResourceRequest request = Resources.LoadAsync<GameObject>("Prefabs/popup_shop");
		yield return request;

		yield return new WaitForSeconds(0.5f);
		hideCircleLoader();

		pause();
		Transform popupTransform = Instantiate((request.asset as GameObject).transform, contentPopups.position, contentPopups.rotation);
		popupTransform.parent = contentPopups;		
		popupTransform.localScale = new Vector3(1f, 1f, 0f);
		PopupShop controller = popupTransform.GetComponent<PopupShop>();
		controller.callbackOnExit += onExitShop;
		controller.callbackWhenBuy += onBuyItemVO;

		controller.roomName = activeRoom.name;
		controller.headerUserModuleController = headerUserModuleController;


		unblockAllTouches();


		activeRoom.openWindowOverRoom();
	}

	private void onExitShop()
	{
		activeRoom.closeWindowOverRoom();
		resume();
		SoundManager.GetInstance().PlayMusic(activeRoom.audioBaseBackground, 1f, true, true, 0f);

		// Runs only on the first shop exit after the tutorial flag has become true.
		// isFirstTimeShowShop is cleared so that it cannot repeat. Hunger above 75 is capped, so
		// 90 becomes 75. The player is then taken to room 2 and its item group 2 is opened, with
		// the move skipped if room 2 is already active.
		if(isFirstTimeShowShop && UserProxy.GetInstance().userVO.isShowTutorialShop)
		{
			isFirstTimeShowShop = false;

			if(CharacterProxy.GetInstance().characterVO.hungryPercentage>75f)
			{
				CharacterProxy.GetInstance().characterVO.hungryPercentage = 75f;
			}

			if(posRoom!=2)
			{

				gotoRoom(2, 1, delegate() 
				{
					StartCoroutine(openRoomItemGroupActualSection(2, 0f));
				});
			}
			else
			{
				StartCoroutine(openRoomItemGroupActualSection(2, 0f));
			}
		}
		else
		{
			testIfPendingShowUploadLevel();
		}

	}

	/// <summary>
	/// Only refreshes the active room's items. The purchased item itself is not used.
	/// </summary>
	private void onBuyItemVO(ShopItemVOBase itemVO)
	{
		activeRoom.updateRoomsItems();
	}

	public void launchUploadLevel()
	{
		activeRoom.objectsButtonsGroup.unselectAll();
		showCircleLoader();
		StartCoroutine(loadUploadLevel());
	}

	/// <summary>
	/// Unlike the games and shop loaders, this leaves touches blocked while the popup is open.
	/// onExitUploadLevel is what unblocks them.
	/// </summary>
	private IEnumerator loadUploadLevel()
	{
		blockAllTouches();
		ResourceRequest request = Resources.LoadAsync<GameObject>("Prefabs/popup_upload_level");
		yield return request;

		yield return new WaitForSeconds(1f);
		headerUserModuleController.updateVars();
		hideCircleLoader();

		pause();
		Transform popupTransform = Instantiate((request.asset as GameObject).transform, contentPopups.position, contentPopups.rotation);
		popupTransform.parent = contentPopups;		
		popupTransform.localScale = new Vector3(1f, 1f, 0f);
		PopupUploadLevel controller = popupTransform.GetComponent<PopupUploadLevel>();
		controller.headerUserModuleController = headerUserModuleController;
		controller.bipController = bipController;
		controller.callbackOnExit += onExitUploadLevel;
	}

	private void onExitUploadLevel()
	{
		resume();
		unblockAllTouches();
		SoundManager.GetInstance().PlayMusic(activeRoom.audioBaseBackground, 1f, true, true, 0f);

		// At level 2 the shop and games buttons fade from alpha 0 to 1 over 1 s and rise from 300
		// units below. The hand hint follows 0.3 s later and keeps pulsing from 2.3× scale in a
		// yoyo loop until launchShop kills it.
		if(UserProxy.GetInstance().userVO.level==2)
		{
			UI2DSprite spriteButtonShopUI2D = buttonShopGO.GetComponent<UI2DSprite>();
			buttonShopGO.SetActive(true);
			spriteButtonShopUI2D.alpha = 0f;
			DOTween.To(()=> 0f, (float alpha)=>{spriteButtonShopUI2D.alpha = alpha;},1f, 1f).SetDelay(0.1f);
			buttonShopGO.transform.DOLocalMoveY(buttonShopGO.transform.localPosition.y- 300f,0.4f).From().SetDelay(0.1f);


			UI2DSprite spriteButtonShopHandTutorialGO = buttonShopHandTutorialGO.GetComponent<UI2DSprite>();
			buttonShopHandTutorialGO.SetActive(true);
			spriteButtonShopHandTutorialGO.alpha = 0f;
			DOTween.To(()=> 0f, (float alpha)=>{spriteButtonShopHandTutorialGO.alpha = alpha;},1f, 1f).SetDelay(0.40f);
			buttonShopHandTutorialGO.transform.DOLocalMoveY(buttonShopHandTutorialGO.transform.localPosition.y - 300f,0.4f).From().SetDelay(0.4f);
			buttonShopHandTutorialGO.transform.DOScale(new Vector3(2.3f, 2.3f, 1f),1.3f)
				.From()
					.SetLoops(-1, LoopType.Yoyo)
						.SetDelay(0.4f);


			UI2DSprite spriteButtonGameGO = buttonGameGO.GetComponent<UI2DSprite>();
			buttonGameGO.SetActive(true);
			spriteButtonGameGO.alpha = 0f;
			DOTween.To(()=> 0f, (float alpha)=>{spriteButtonGameGO.alpha = alpha;},1f, 1f).SetDelay(0.1f);
			buttonGameGO.transform.DOLocalMoveY(buttonGameGO.transform.localPosition.y- 300f,0.4f).From().SetDelay(0.1f);

		}
	}

	/// <summary>
	/// The flag is cleared and saved before the popup opens, so each pending request launches the
	/// popup only once.
	/// </summary>
	public void testIfPendingShowUploadLevel()
	{
		if(UserProxy.GetInstance().userVO.isPendingToShowUploadLevel)
		{
			UserProxy.GetInstance().userVO.isPendingToShowUploadLevel = false;
			UserProxy.GetInstance().saveUserVO();
			launchUploadLevel();
		}
	}

	/// <summary>
	/// Every room except the current one is deactivated first. With no active room, the target is
	/// simply shown. Otherwise the current room's hide animation finishes, and then the target is
	/// placed just off-screen on the side given by direction and slid to x 0 in 0.3 s. For a
	/// nonzero direction, the old room slides out the opposite way and is deactivated. Touches are
	/// unblocked and the callback runs only after the new room's onShow completes.
	/// </summary>
	public void gotoRoom(int pos, int direction, Action callbackFinishGotoRoom = null)
	{
		blockAllTouches();

		// The world position of the screen's top-right corner. Only its x value is used, as the
		// right edge of the view.
		Vector3 pos1 = new Vector3(Screen.width, Screen.height, 0f);
		Vector3 myWorld = Camera.main.ScreenToWorldPoint(pos1);

		foreach(RoomBase room in arrayRooms)
		{
			if(room == activeRoom)
			{
				continue;
			}
			room.transform.gameObject.SetActive(false);
			room.objectsButtonsGroup.gameObject.SetActive(false);
		}

		posRoom = pos;
		if(activeRoom==null)
		{
			arrayRooms[pos].transform.gameObject.SetActive(true);
			arrayRooms[pos].objectsButtonsGroup.gameObject.SetActive(true);
			activeRoom = arrayRooms[pos];
			headerController.buttonsPercentageController.setSection(pos);

			activeRoom.onShow(delegate(bool success) 
			{
				unblockAllTouches();
				StartCoroutine(openRoomItemGroupActualSection(0, 0f));
				if(callbackFinishGotoRoom!=null)
				{
					callbackFinishGotoRoom();
				}
			});
			return;
		}
		else
		{
			activeRoom.toHide(delegate(bool successHide) 
			{
				arrayRooms[pos].transform.gameObject.SetActive(true);
				arrayRooms[pos].objectsButtonsGroup.gameObject.SetActive(true);
				headerController.buttonsPercentageController.setSection(pos);
				activeRoom.forceCloseIco();

				arrayRooms[pos].showIco(false);

				// For example, with myWorld.x at 5 and a width of 10, the room starts at x = 10
				// for direction 1 and at x = -10 for direction -1. Direction 0 puts it straight at
				// x 0.
				arrayRooms[pos].transform.position = new Vector3((myWorld.x+widthBackgrounds/2f) * direction , 0f, arrayRooms[pos].transform.position.z);
				arrayRooms[pos].transform.DOMoveX(0f, 0.3f);
				SoundManager.GetInstance().PlaySound(audioChangeRoom, 1f, 0.8f);

				if(direction==0)
				{
					activeRoom = arrayRooms[pos];
					activeRoom.onShow(delegate(bool onCompleteLoad) 
					{
						activeRoom.hideIco();
					}, delegate(bool success) 
					{
						unblockAllTouches();
						StartCoroutine(openRoomItemGroupActualSection(0, 0f));
						if(callbackFinishGotoRoom!=null)
						{
							callbackFinishGotoRoom();
						}
					});
				}
				else
				{
					activeRoom.objectsButtonsGroup.gameObject.SetActive(false);
					activeRoom.transform.position = new Vector3(0f, 0f, activeRoom.transform.position.z);
					activeRoom.transform.DOMoveX((myWorld.x+widthBackgrounds/2f) * -direction, 0.3f).OnComplete(()=> 
						{
							activeRoom.transform.gameObject.SetActive(false);
							activeRoom = arrayRooms[pos];
							activeRoom.onShow(delegate(bool onCompleteLoad) 
							{
								activeRoom.hideIco();
							}, delegate(bool success)
							{
								unblockAllTouches();
								StartCoroutine(openRoomItemGroupActualSection(0, 0f));
								if(callbackFinishGotoRoom!=null)
								{
									callbackFinishGotoRoom();
								}
							});
						});
				}
			});
		}

		// Runs as soon as the transition has been started, not when it ends, because the hiding
		// and sliding happen later in callbacks.
		Resources.UnloadUnusedAssets();
	}


	/// <summary>
	/// Waits for the delay and then for the end of the frame, and after that auto-opens item group
	/// pos on whichever room is active at that moment.
	/// </summary>
	private IEnumerator openRoomItemGroupActualSection(int pos=0, float delay=0f)
	{
		yield return new WaitForSeconds(delay);
		yield return new WaitForEndOfFrame();
		activeRoom.autoOpenRoomItem(pos);
	}

	/// <summary>
	/// pause and resume only forward to the bip controller. Each popup loader calls pause, and the
	/// matching exit handler calls resume.
	/// </summary>
	public void pause()
	{
		bipController.pause();
	}

	public void resume()
	{
		bipController.resume();
	}
}
