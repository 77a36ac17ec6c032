/*
 * Holds one shop item's data. createWithJSONNodeVO fills the fields from a SimpleJSON node and
 * returns the same object, so the call can be chained.
 */
using System;
using System.Xml.Serialization;
using SimpleJSON;

/// <summary>
/// Marked serializable and given an XML root name so that XmlSerializer can write it.
/// </summary>
[System.Serializable]
[XmlRoot("shopitemvo")]
public class ShopItemVOBase
{
	//JSON ID
	public int id;

	//JSON ID_CATEGORY
	public int idCategory;

	
	//JSON LEVEL
	public int level;
	
	//JSON COINS
	public int coins;


	//JSON CONSUMABLE
	public bool consumable;
	
	//JSON NAME
	public string name;
	
	//JSON ACTION
	public string action;

	//JSON ACTION_MUSIC
	public string actionMusic;

	//JSON ANIMATION_GAMEOBJECT
	public string animationGO;

	//JSON ICOSRC
	public string icoSrc;
	
	//JSON OBEJCT3DSRC
	public string object3dSrc;

	//POWER_PERCENTAGE
	public float powerPercentage;

	//POWER_TIPE
	public string powerType;

	//GIFT
	public bool isGift;


	/// <summary>
	/// Owned quantity, never read from JSON. ShopProxy sets it to 1 on the first purchase and
	/// raises it on each repeat purchase.
	/// </summary>
	public int count;


	/// <summary>
	/// Copies each JSON key into its field, converting numeric and flag values with AsInt, AsBool
	/// or AsFloat. idCategory and count are left untouched, so the caller sets idCategory from the
	/// category node.
	/// </summary>
	public ShopItemVOBase createWithJSONNodeVO(JSONNode jsonNodeVO){
		this.id = jsonNodeVO["id"].AsInt;
		this.level = jsonNodeVO["level"].AsInt;
		this.coins = jsonNodeVO["coins"].AsInt;
		this.consumable = jsonNodeVO["consumable"].AsBool;
		this.name = jsonNodeVO["name"];
		this.action = jsonNodeVO["action"];
		this.actionMusic = jsonNodeVO["action_music"];
		this.animationGO = jsonNodeVO["animation_gameobject"];
		this.icoSrc = jsonNodeVO["icoSrc"];
		this.object3dSrc = jsonNodeVO["object3dSrc"];
		this.powerPercentage = jsonNodeVO["power_percentage"].AsFloat;
		this.powerType = jsonNodeVO["power_type"];
		this.isGift = jsonNodeVO["gift"].AsBool;


		return this;
	}
	
}
