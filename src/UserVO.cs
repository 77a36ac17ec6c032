/*
 * XML-serializable player profile that UserProxy loads and saves. It holds tutorial and level-up
 * flags and coins, level and vpps with CommonConstants starting values. It also holds mini-game
 * records, puzzle style id lists and six owned-item lists that UserProxy fills with shop gifts for
 * a new profile.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

// Container class
[Serializable][XmlRoot ( "user" )] public class UserVO {
	
	/// <summary>
	/// Set by UserProxy.userLevelUp whenever a level is gained.
	/// </summary>
	public bool 								isPendingToShowUploadLevel;
	public bool 								isShowTutorialDragBase;
	public bool 								isShowTutorialDragShowers;
	public bool 								isShowTutorialShop;
	public bool 								isShowTutorialShowerBad;
	
	public int 									coins									=CommonConstants.START_COINS;
	
	public int 									level									=CommonConstants.START_LEVEL;
	public int 									vpps									=CommonConstants.START_VPPS;
	
	[XmlArray ( "minigames" )]
	[XmlArrayItem ( "MiniGameVO" )] public List<MiniGameVO> 					arrayGames;
	
	public int 									lastPuzzleStyleCompleted ;
	
	/// <summary>
	/// These start as empty lists rather than null, unlike the game and item lists, which stay null
	/// until UserProxy fills them for a new profile.
	/// </summary>
	[XmlArray("puzzlesStyles")]
	[XmlArrayItem("int")]
	public List<int> 					puzzlesStyles 							= new List<int>();
	
	[XmlArray("puzzlesStylesCompleted")]
	[XmlArrayItem("int")]
	public List<int> 					puzzlesStylesCompleted 					= new List<int>();
	
	
	
	
	
	/***** GIFTS *****/
	
	[XmlArray ( "arrayUserMusicsVO" )]
	[XmlArrayItem ( "ShopItemVOBase" )] public List<ShopItemVOBase> 			arrayUserMusicsVO;
	
	[XmlArray("arrayUserDancesVO")]
	[XmlArrayItem("ShopItemVOBase")] public List<ShopItemVOBase> 				arrayUserDancesVO;
	
	[XmlArray ( "arrayUserToysVO" )]
	[XmlArrayItem ( "ShopItemVOBase" )] public List<ShopItemVOBase> 			arrayUserToysVO;
	
	[XmlArray("arrayUserSpecialsVO")]
	[XmlArrayItem("ShopItemVOBase")] public List<ShopItemVOBase> 				arrayUserSpecialsVO;
	
	[XmlArray ( "arrayUserFoodsVO" )]
	[XmlArrayItem ( "ShopItemVOBase" )] public List<ShopItemVOBase> 			arrayUserFoodsVO;
	
	[XmlArray("arrayUserShowersVO")]
	[XmlArrayItem("ShopItemVOBase")] public List<ShopItemVOBase> 				arrayUserShowersVO;
	
	
	
}
