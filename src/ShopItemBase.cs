/*
 * Empty base type that the shop's item list is typed on.
 */
using UnityEngine;

public class ShopItemBase : MonoBehaviour {
	
}
