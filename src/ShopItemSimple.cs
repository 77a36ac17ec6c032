/*
 * Shows one shop entry and switches its look among four states. PopupShop fills the fields,
 * subscribes to callbackOnBuy and calls transformToState; onPressBuy only forwards the press, and
 * the subscriber decides whether the purchase happens.
 */
using UnityEngine;

public class ShopItemSimple : ShopItemBase {
	
	public object itemVO;
	public UILabel labelTitle;
	public UILabel labelPrice;
	public UI2DSprite image2DSprite;
	public UIWidget contentBubbles;
	public UIWidget contentForce;
	public GameObject blockedBuy;
	public GameObject exclamationBubbles;
	public UIButton btnBuy;
	public UI2DSprite btnBuySprite;
	public GameObject btnBuyed;
	public UI2DSprite icoTypeForce;
	public UI2DSprite barForce;
	public UILabel labelCount;

	public delegate	void	EventHandler(ShopItemSimple item);
	public event	EventHandler	callbackOnBuy;
	
	/// <summary>
	/// Numbered from 1; PopupShop picks one per item by ownership, level and coins.
	/// </summary>
	public enum kStateShopItem {
		kStateShopItemBuy			= 1,
		kStateShopItemBuyed			= 2,
		kStateShopItemBlocked		= 3,
		kStateShopItemNoMoney		= 4
	};

	/// <summary>
	/// Resets every part to hidden, opaque and non-clickable first, so each state turns on only
	/// what it needs. Only Buy re-enables the button; Blocked and NoMoney show it dimmed to 0.4 but
	/// disabled.
	/// </summary>
	public void transformToState(kStateShopItem state) {
		btnBuy.gameObject.SetActive(false);
		btnBuyed.SetActive(false);
		blockedBuy.SetActive(false);
		exclamationBubbles.SetActive(false);
		this.image2DSprite.alpha		= 1;
		this.btnBuySprite.alpha			= 1;
		this.contentBubbles.alpha		= 1;
		this.contentForce.alpha			= 1;
		this.btnBuy.enabled				= false;
		switch (state) {
			case kStateShopItem.kStateShopItemBuy: {
				btnBuy.gameObject.SetActive(true);
				this.btnBuy.enabled				= true;
			} break;
			case kStateShopItem.kStateShopItemBuyed: {
				this.contentBubbles.alpha		= 0.4f;
				btnBuyed.SetActive(true);
			} break;
			case kStateShopItem.kStateShopItemBlocked: {
				this.contentBubbles.alpha		= 0.4f;
				this.contentForce.alpha			= 0.4f;
				this.image2DSprite.alpha		= 0.4f;
				blockedBuy.SetActive(true);
				btnBuy.gameObject.SetActive(true);
				this.btnBuySprite.alpha		= 0.4f;
			} break;
			case kStateShopItem.kStateShopItemNoMoney: {
				btnBuy.gameObject.SetActive(true);
				exclamationBubbles.SetActive(true);
				this.btnBuySprite.alpha		= 0.4f;
			} break;
		}
	}

	public void onPressBuy() {
		if (callbackOnBuy != null)	callbackOnBuy(this);
	}

}
