/*
 * Shop popup that shows the items of one category as a horizontal scroll and sells them through
 * ShopProxy. Start picks the category from roomName, or the food list in the first-run tutorial,
 * and disables categories whose lists are empty. Each category change rebuilds the grid in
 * generateScrollByShopItemVO. Buy presses on items come back through callbackOnBuyItem, which
 * after a successful purchase refreshes every item's state, updates the header and ends the
 * tutorial. isTutorialMode, arrayItemsScroll and pageScroll are shared by these methods and decide
 * what the arrow buttons allow.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PopupShop : MonoBehaviour {
	
	public delegate void EventHandler();
	public delegate void EventBuyHandler(ShopItemVOBase itemVO);
	public event EventHandler callbackOnExit;
	/// <summary>
	/// Raised with the bought item, only after ShopProxy reports success.
	/// </summary>
	public event EventBuyHandler callbackWhenBuy;
	// To set by inspector
	public string roomName;
	public AudioClip soundBuy;
	
	
	// referencias externas
	public HeaderUserModuleController headerUserModuleController;

	// referencias  locales
	public UI2DSprite background;
	public UI2DSprite buttonClose;
	public Transform window;
	public ShopItemSimple templateItemSimple;
	public UIGrid grid;
	private UICenterOnChild gridController;
	public UIScrollView scrollView;
	/// <summary>
	/// Items in grid order; pageScroll indexes it, starting at 2 in tutorial mode and 0 otherwise.
	/// </summary>
	private List<ShopItemBase> arrayItemsScroll;
	private int pageScroll;
	public UIButton buttonPrev;
	public UIButton buttonNext;
	// categorias
	public UIButton buttonCategory1;
	public UIButton buttonCategory2;
	public UIButton buttonCategory3;
	public UIButton buttonCategory4;
	public UIButton buttonCategory5;
	public UIButton buttonCategory6;
	public ParticleSystem bubblesParticles;
	public ParticleEmitter bubblesParticlesEmitter;

	// type forces
	public Sprite[] arraySpritesTypesForces;

	// Tutorial mode
	public GameObject buttonHandTutorialGO;
	/// <summary>
	/// True from Start until the first successful purchase; while set, updateFlechas leaves the
	/// arrows untouched.
	/// </summary>
	private bool isTutorialMode;

	// opciones 
	private Transform cachedTransform;

	public Transform transform {
		get {
			if (cachedTransform == null) {
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}
	}

	// METODOS

	private void Start() {
		SoundManager.GetInstance().PlayMusicAsync(CommonConstants.kAudioSRCAllegre4);

		UIPanel panelRoot = NGUITools.GetRoot(this.gameObject).GetComponent<UIPanel>();

		background.leftAnchor.target	= panelRoot.transform;
		background.rightAnchor.target	= panelRoot.transform;
		buttonClose.leftAnchor.target	= panelRoot.transform;
		buttonClose.rightAnchor.target	= panelRoot.transform;
		// Comprobamos si es el tutorial inicial
		if (UserProxy.GetInstance().userVO.isShowTutorialShop == false) {
			// The food list is forced because category 5 is the one button showTutorialMode leaves
			// enabled.
			isTutorialMode	= true;
			roomName		= CommonConstants.kRoomNameHungry;
		}
		// buscamos partes criticas
		gridController = grid.GetComponent<UICenterOnChild>();

		// Si por alguna razon falta algun item desabilitamos el boton que lo permite
		if (ShopProxy.GetInstance().arrayShopMusicsVO.Count == 0) {
			buttonCategory1.isEnabled	= false;
		}
		if (ShopProxy.GetInstance().arrayShopDancesVO.Count == 0) {
			buttonCategory2.isEnabled	= false;
		}
		if (ShopProxy.GetInstance().arrayShopToysVO.Count == 0) {
			buttonCategory3.isEnabled	= false;
		}
		if (ShopProxy.GetInstance().arrayShopSpecialsVO.Count == 0) {
			buttonCategory4.isEnabled	= false;
		}
		if (ShopProxy.GetInstance().arrayShopFoodsVO.Count == 0) {
			buttonCategory5.isEnabled	= false;
		}
		if (ShopProxy.GetInstance().arrayShopShowersVO.Count == 0) {
			buttonCategory6.isEnabled	= false;
		}

		// Each case builds its list directly, then calls the category handler before setting that
		// handler's toggle; handlers 3 and 6 have no toggle guard, so they build the same list a
		// second time.
		switch (roomName) {
			case CommonConstants.kRoomNameMusic: {
				generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopMusicsVO);
				onPressCategory1();
				buttonCategory1.GetComponent<UIToggle>().Set(true);
			} break;
			case CommonConstants.kRoomNameHappy: {
				generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopToysVO);
				onPressCategory3();
				buttonCategory3.GetComponent<UIToggle>().Set(true);
			} break;
			case CommonConstants.kRoomNameShower: {
				generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopShowersVO);
				onPressCategory6();
				buttonCategory6.GetComponent<UIToggle>().Set(true);
			} break;
			case CommonConstants.kRoomNameHungry: {
				generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopFoodsVO);
				onPressCategory5();
				buttonCategory5.GetComponent<UIToggle>().Set(true);
			} break;
			default: {
				generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopMusicsVO);
				onPressCategory1();
				buttonCategory1.GetComponent<UIToggle>().Set(true);
			} break;
		}

		// animacion del window
		DOTween.To(()=> background.alpha, alpha => background.alpha = alpha, 0f, 0.5f).From();

		// Runs last, so its button disabling is not overridden by the setup above.
		if (isTutorialMode) {
			showTutorialMode();
		}
	}

	/// <summary>
	/// Kills the hand's looping tweens by their transform target if the popup is destroyed while
	/// the hand is still shown.
	/// </summary>
	private void OnDestroy() {
		if (buttonHandTutorialGO.activeInHierarchy) {
			buttonHandTutorialGO.SetActive(false);
			DOTween.Kill(buttonHandTutorialGO.transform);
		}
	}

	private void showTutorialMode() {
		UI2DSprite sp	= buttonHandTutorialGO.GetComponent<UI2DSprite>();
		buttonHandTutorialGO.SetActive(true);
		sp.alpha		= 0;
		// Fades the hand in over 1 s and pulses its scale from 2.3 back to its own size with
		// endless yoyo loops (-1), both after a 0.4 s delay.
		DOTween.To(()=> 0, alpha => sp.alpha = alpha, 1, 1f).SetDelay(0.4f);
		buttonHandTutorialGO.transform.DOScale(new Vector3(2.3f, 2.3f, 1), 1.3f).From().SetLoops(-1, LoopType.Yoyo).SetDelay(0.4f);

		// Only category 5 stays on, so the food list is the one reachable; the arrows are switched
		// off here because updateFlechas does nothing in this mode.
		buttonCategory1.isEnabled	= false;
		buttonCategory2.isEnabled	= false;
		buttonCategory3.isEnabled	= false;
		buttonCategory4.isEnabled	= false;
		buttonCategory6.isEnabled	= false;
		buttonNext.isEnabled		= false;
		buttonPrev.isEnabled		= false;
	}

	/// <summary>
	/// Ends the tutorial after the first purchase: it removes the hand, restores the buttons and
	/// saves the tutorial as seen, so later openings start normally.
	/// </summary>
	private void hideTutorialMode() {
		if (buttonHandTutorialGO.activeInHierarchy) {
			buttonHandTutorialGO.SetActive(false);
			DOTween.Kill(buttonHandTutorialGO.transform);
		}

		// Categories with no items stay disabled, as Start left them; the arrows follow the list.
		buttonCategory1.isEnabled	= ShopProxy.GetInstance().arrayShopMusicsVO.Count > 0;
		buttonCategory2.isEnabled	= ShopProxy.GetInstance().arrayShopDancesVO.Count > 0;
		buttonCategory3.isEnabled	= ShopProxy.GetInstance().arrayShopToysVO.Count > 0;
		buttonCategory4.isEnabled	= ShopProxy.GetInstance().arrayShopSpecialsVO.Count > 0;
		buttonCategory6.isEnabled	= ShopProxy.GetInstance().arrayShopShowersVO.Count > 0;

		UserProxy.GetInstance().userVO.isShowTutorialShop	= true;
		UserProxy.GetInstance().saveUserVO();
		// Cleared before updateFlechas, which would otherwise return without touching the arrows.
		isTutorialMode	= false;
		updateFlechas();
	}

	/// <summary>
	/// Rebuilds the grid for one category. It clears the old items and scroll offset, creates one
	/// ShopItemSimple per entry, fills it from the entry and the user's inventory, picks its state,
	/// then scrolls to pageScroll. An empty list gives an empty grid with both arrows off outside
	/// the tutorial.
	/// </summary>
	public void generateScrollByShopItemVO(List<ShopItemVOBase> arrayItemsVO) {
		NGUITools.DestroyChildren(grid.transform);
		scrollView.panel.clipOffset = new Vector2(0, 0);
		scrollView.transform.localPosition = new Vector3(0, scrollView.transform.localPosition.y, 0);
		// In tutorial mode the list opens on the third item (index 2).
		pageScroll	= (isTutorialMode) ? 2 : 0;
		grid.Reposition();
		grid.ConstrainWithinPanel();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();

		arrayItemsScroll = new List<ShopItemBase>();
		foreach (ShopItemVOBase itemShopVO in arrayItemsVO) {
			Transform itemGO = GameObject.Instantiate(templateItemSimple.transform);
			itemGO.parent 		= grid.transform;
			itemGO.localScale	= new Vector3(1, 1, 0);
			ShopItemSimple itemExec = itemGO.GetComponent<ShopItemSimple>();
			itemExec.itemVO		= itemShopVO;
			// Icons load in a coroutine on this popup, so they can appear after the list is shown.
			StartCoroutine(LoaderAsyncSprites2D.loadAsyncImage(itemExec.image2DSprite, itemShopVO.icoSrc));
			// Unknown power types get sprite 5 and "full" gets 6, so the sprite order in
			// arraySpritesTypesForces must match these cases.
			switch (itemShopVO.powerType) {
				case "music":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[0];	break;
				case "happy":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[1];	break;
				case "hungry":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[2];	break;
				case "shower":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[3];	break;
				case "sleep":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[4];	break;
				case "full":	itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[6];	break;
				default:		itemExec.icoTypeForce.sprite2D	= arraySpritesTypesForces[5];	break;
			}
			itemExec.icoTypeForce.MakePixelPerfect();

			itemExec.labelTitle.text = "LEVEL " + itemShopVO.level.ToString("00");
			itemExec.labelPrice.text = itemShopVO.coins.ToString();
			itemExec.callbackOnBuy	+= callbackOnBuyItem;

			// The bar shows 20 points more than powerPercentage: 30 gives 0.5, and 80 gives a full
			// bar.
			itemExec.barForce.fillAmount	= (itemShopVO.powerPercentage + 20f)/100;

			// Only consumables show a count, taken from the user's inventory copy of the item, or
			// 0 when the user has none.
			if (itemShopVO.consumable) {
				ShopItemVOBase itemShopVOInInventory	= UserProxy.GetInstance().searchShopItemVO(itemShopVO);
				if (itemShopVOInInventory != null) {
					itemExec.labelCount.gameObject.SetActive(true);
					itemExec.labelCount.text		= itemShopVOInInventory.count+ "";
				} else {
					itemExec.labelCount.gameObject.SetActive(true);
					itemExec.labelCount.text		= 0+ "";
				}
			}

			// The order is fixed: an owned non-consumable shows as bought; otherwise a level above
			// the user's blocks it, then too few coins gives NoMoney, and everything else can be
			// bought. Consumables never show as bought, so they stay purchasable.
			// updateScrollItems repeats this order.
			if (UserProxy.GetInstance().searchShopItemVO(itemShopVO) != null && !itemShopVO.consumable) {
				itemExec.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBuyed);
			} else if (itemShopVO.level > UserProxy.GetInstance().userVO.level) {
				itemExec.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBlocked);
			} else if (itemShopVO.coins > UserProxy.GetInstance().userVO.coins) {
				itemExec.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemNoMoney);
			} else {
				itemExec.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBuy);
			}

			arrayItemsScroll.Add(itemExec);
		}

		grid.Reposition();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();

		// Moves the clip and the view by whole cells in opposite directions: with index 2 and a
		// 200-unit cell, the offset is 400 and the view sits at x -400.
		scrollView.panel.clipOffset = new Vector2(pageScroll * grid.cellWidth, 0);
		scrollView.transform.localPosition = new Vector3(-pageScroll * grid.cellWidth, scrollView.transform.localPosition.y, 0);

		updateFlechas();
	}

	/// <summary>
	/// Re-checks every item after the user's coins or inventory change, using the same rules as the
	/// build; each entry is read as ShopItemSimple, the one type this popup adds.
	/// </summary>
	public void updateScrollItems() {
		foreach (ShopItemSimple item in arrayItemsScroll) {
			ShopItemVOBase itemVOValidate = item.itemVO as ShopItemVOBase;
			if (UserProxy.GetInstance().searchShopItemVO(itemVOValidate) != null && !itemVOValidate.consumable) {
				item.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBuyed);
			} else if (itemVOValidate.level > UserProxy.GetInstance().userVO.level) {
				item.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBlocked);
			} else if (itemVOValidate.coins > UserProxy.GetInstance().userVO.coins) {
				item.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemNoMoney);
			} else {
				item.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBuy);
			}
		}
	}
	#region SCROLL VIEW CONTROLLERS
	private void updateFlechas() {
		// In tutorial mode the arrows stay as showTutorialMode left them.
		if (isTutorialMode)		return;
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
	/// Checks coins locally before calling ShopProxy, and nothing changes if the purchase reports
	/// failure. On success it plays feedback, raises the count, refreshes the header and marks a
	/// non-consumable bought. Because coins fell, it then re-checks all items, notifies listeners
	/// and ends the tutorial if it was active.
	/// </summary>
	private void callbackOnBuyItem(ShopItemSimple shopItemSelected) {
		ShopItemVOBase itemVO = shopItemSelected.itemVO as ShopItemVOBase;
		Debug.Log("quieres comprar : " + itemVO.name + ". Por valor de: "+ itemVO.coins);

		if (UserProxy.GetInstance().userVO.coins >= itemVO.coins) {
			ShopProxy.GetInstance().buyItemVO(itemVO, (success)=> {
				if (success) {
					SoundManager.GetInstance().PlaySound(soundBuy);
					bubblesParticles.Play();
					// Adds one to the label's current number rather than re-reading the inventory.
					shopItemSelected.labelCount.text				= (int.Parse(shopItemSelected.labelCount.text) + 1) +"";
					headerUserModuleController.updateVars();
					if (!itemVO.consumable) {
						shopItemSelected.transformToState(ShopItemSimple.kStateShopItem.kStateShopItemBuyed);
					}
					updateScrollItems();
					if (callbackWhenBuy != null) callbackWhenBuy(itemVO);
					if (isTutorialMode) hideTutorialMode();
				}
			});
		} else {
			Debug.Log("pero no puedes por falta de coins.");
		}
	}

	/// <summary>
	/// Wraps around (index 0 of 5 goes to 4) and springs the grid to that item with strength 8.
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

	/// <summary>
	/// Wraps past the last item back to index 0.
	/// </summary>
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

		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopMusicsVO);
	}

	/// <summary>
	/// Unlike categories 1 and 5, this handler and handlers 3, 4 and 6 rebuild even when their
	/// toggle is already on.
	/// </summary>
	public void onPressCategory2() {
		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopDancesVO);
	}

	public void onPressCategory3() {
		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopToysVO);
	}

	public void onPressCategory4() {
		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopSpecialsVO);
	}

	public void onPressCategory5() {
		// si esta pulsado NO hacemos nada
		if (buttonCategory5.GetComponent<UIToggle>().value == true) 	return;

		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopFoodsVO);
	}

	public void onPressCategory6() {
		generateScrollByShopItemVO(ShopProxy.GetInstance().arrayShopShowersVO);
	}
	#endregion CATEGORIA BUTTONS

	/// <summary>
	/// Stops the bubbles, raises the exit event, then destroys the popup when the 0.5 s fade ends;
	/// the window hides at once and the close button slides 2 units right over 0.3 s.
	/// </summary>
	public void onPressExit() {
		bubblesParticles.gameObject.SetActive(false);
		if (callbackOnExit != null)			callbackOnExit();
		DOTween.To(()=> background.alpha, alpha=> background.alpha = alpha, 0f, 0.5f).SetDelay(0).OnComplete ( () => {
			Destroy(this.gameObject);
		});
		window.gameObject.SetActive(false);
		Vector3 posItem	= buttonClose.transform.position;
		posItem.x += 2;
		buttonClose.transform.DOMove(posItem,0.3f);
	}
}
