/*
 * A food shop item type that adds nothing to ShopItemVOBase.
 */
using System.Xml.Serialization;

public class ShopItemFoodVO:ShopItemVOBase
{
	public ShopItemFoodVO ()
	{

	}
}
