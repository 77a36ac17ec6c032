/*
 * Loads the shop catalogue from a JSON resource into six category lists, answers level and gift
 * queries over those lists, and records purchases in the user's inventory. GetInstance creates a
 * persistent object on first use and parses the catalogue at once, so the lists are filled before
 * the instance is returned. buyItemVO routes an item by its action string to the matching user
 * list, then charges coins and grants VPPs through UserProxy.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ShopProxy : MonoBehaviour {

	private static  ShopProxy	instance;
	private static  GameObject    container;


	/// <summary>
	/// There is one list per category, each rebuilt from scratch by updateShop. Items keep the
	/// order they have in the JSON.
	/// </summary>
	public List<ShopItemVOBase> arrayShopMusicsVO;
	public List<ShopItemVOBase> arrayShopDancesVO;
	public List<ShopItemVOBase> arrayShopToysVO;
	public List<ShopItemVOBase> arrayShopSpecialsVO;
	public List<ShopItemVOBase> arrayShopFoodsVO;
	public List<ShopItemVOBase> arrayShopShowersVO;

	/// <summary>
	/// Unity's overloaded bool treats a destroyed instance as missing, so if the old one was
	/// destroyed, a new host is created and the catalogue is parsed again.
	/// </summary>
	public static ShopProxy GetInstance(){
		if( !instance ){
			container = new GameObject();
			container.name = "ShopProxy";
			instance = container.AddComponent(typeof(ShopProxy) ) as ShopProxy;
			instance.initData();
		}		
		return instance;
	}
	/// <summary>
	/// Keeps the host alive across scene loads. AddComponent in GetInstance runs this before
	/// initData.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this);
	}

	void initData(){
		updateShop();
	}
	/// <summary>
	/// Reads objects/objects from Resources and, for each category under categories, builds one
	/// item per entry in its data array. Each item is stamped with the category's id_category,
	/// because createWithJSONNodeVO does not set it.
	/// </summary>
	void updateShop(){
		JSONNode rootNode;
		JSONNode nodeVO;
		rootNode = null;
		nodeVO = null;
		
	
		ShopItemVOBase newVO = null;

		TextAsset textAsset = (TextAsset)Resources.Load("objects/objects", typeof(TextAsset));
		rootNode = SimpleJSON.JSONNode.Parse(textAsset.text);

		arrayShopMusicsVO = new List<ShopItemVOBase>();
		// The array count is re-read on each pass. An empty data array leaves the list empty, not
		// null.
		for(int pos=0 ; pos < rootNode["categories"]["musics"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["musics"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["musics"]["id_category"].AsInt;
			arrayShopMusicsVO.Add(newVO);
		}
		
		arrayShopDancesVO = new List<ShopItemVOBase>();
		for(int pos=0 ; pos < rootNode["categories"]["dances"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["dances"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["dances"]["id_category"].AsInt;
			arrayShopDancesVO.Add(newVO);
		}
		
		arrayShopToysVO = new List<ShopItemVOBase>();
		for(int pos=0 ; pos < rootNode["categories"]["toys"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["toys"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["toys"]["id_category"].AsInt;
			arrayShopToysVO.Add(newVO);
		}
		
		arrayShopSpecialsVO = new List<ShopItemVOBase>();
		for(int pos=0 ; pos < rootNode["categories"]["specials"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["specials"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["specials"]["id_category"].AsInt;
			arrayShopSpecialsVO.Add(newVO);
		}
		arrayShopFoodsVO = new List<ShopItemVOBase>();
		for(int pos=0 ; pos < rootNode["categories"]["foods"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["foods"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["foods"]["id_category"].AsInt;
			arrayShopFoodsVO.Add(newVO);
		}
		
		arrayShopShowersVO = new List<ShopItemVOBase>();
		for(int pos=0 ; pos < rootNode["categories"]["showers"]["data"].AsArray.Count ; pos++){
			nodeVO = rootNode["categories"]["showers"]["data"][pos];
			newVO = new ShopItemVOBase();
			newVO.createWithJSONNodeVO(nodeVO);
			newVO.idCategory = rootNode["categories"]["showers"]["id_category"].AsInt;
			arrayShopShowersVO.Add(newVO);
		}
	}


	/// <summary>
	/// Returns the items whose level exactly equals the argument, in the order music, dance, toy,
	/// special, food, shower. No match gives an empty list. The items returned are the catalogue
	/// objects themselves.
	/// </summary>
	public List<ShopItemVOBase> getItemsVOInNewLevel(int level){
		List<ShopItemVOBase> arrayItems = new List<ShopItemVOBase>();
		foreach(ShopItemVOBase itemv in arrayShopMusicsVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}
		foreach(ShopItemVOBase itemv in arrayShopDancesVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}
		foreach(ShopItemVOBase itemv in arrayShopToysVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}
		foreach(ShopItemVOBase itemv in arrayShopSpecialsVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}
		foreach(ShopItemVOBase itemv in arrayShopFoodsVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}
		foreach(ShopItemVOBase itemv in arrayShopShowersVO){
			if(itemv.level == level){arrayItems.Add(itemv);}
		}

		return arrayItems;
	}

	/// <summary>
	/// The switch picks the user list that matches the action. Coins are then removed and the
	/// buy-item VPPs added whatever the action was. The callback, if given, always receives true.
	/// </summary>
	public void buyItemVO(ShopItemVOBase itemVO , System.Action<bool> callback = null){
		switch (itemVO.action)
		{
		case CommonConstants.kActionItemShopMusic:
			Debug.Log("comprar un Music");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserMusicsVO);
			break;
		case CommonConstants.kActionItemShopDance:
			Debug.Log("comprar un Dance");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserDancesVO);
			break;
		case CommonConstants.kActionItemShopToy:
			Debug.Log("comprar un Toy");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserToysVO);
			break;
		case CommonConstants.kActionItemShopSpecial:
			Debug.Log("comprar un special");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserSpecialsVO);
			break;
		case CommonConstants.kActionItemShopFood:
			Debug.Log("comprar una food");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserFoodsVO);
			break;
		case CommonConstants.kActionItemShopShower:
			Debug.Log("comprar una shower");
			addVOToArrayWhenBuy(itemVO , UserProxy.GetInstance().userVO.arrayUserShowersVO);
			break;
		default:
			break;
		}

		//SACAR MONEDITAS DEL USUARIO
		UserProxy.GetInstance().removeCoins(itemVO.coins);
		


		//AÑADIR XP AL USUARIO POR COMPRAR UN ITEM EN LA TIENDA
		UserProxy.GetInstance().addVPPs(CommonConstants.kVPPsDefaultToBuyItem);
		
		if(callback != null){
			callback(true);
		}
	}


	/// <summary>
	/// Looks the item up by id in the user's list; a null result is treated as not owned yet.
	/// </summary>
	void addVOToArrayWhenBuy(ShopItemVOBase itemVO , List<ShopItemVOBase> array){
		ShopItemVOBase itm = UserProxy.GetInstance().getShopItemVOInArrayById(array , itemVO.id);
		if(itm == null){
			Debug.Log("Ha comprado una música - No tenía este objeto");
			// The catalogue object itself goes into the user list, so both lists share it and any
			// later count change shows in both.
			itemVO.count = 1;
			array.Add(itemVO);
		}else{
			// A repeat purchase raises the count, for example from 2 to 3, without adding a second
			// entry.
			itm.count = itm.count+1;
			Debug.Log("Ha comprado una música - SI tenía este objeto. Ahora tiene: "+itm.count+" unidades");
		}
	}

	/// <summary>
	/// Keeps only the items flagged isGift, in their original order. An empty input gives an empty
	/// list.
	/// </summary>
	public List<ShopItemVOBase> getGiftItemsVOInArray(List<ShopItemVOBase> array){
		List<ShopItemVOBase> arrayItems = new List<ShopItemVOBase>();
		foreach(ShopItemVOBase itm in array){
			if(itm.isGift){
				arrayItems.Add(itm);
			}
		}
		
		return arrayItems;
	}
}
