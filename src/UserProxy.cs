/*
 * Owns the persistent player profile through a lazily created singleton that survives scene loads.
 * It loads UserVO from PlayerPrefs; a missing profile is built fresh with two mini-games and the
 * shop's gift items. Changes to coins, vpps, level and consumables go through this class. vpps
 * gains recompute the level from CommonConstants.USER_LEVELS_VPPS_RANGE. Each save is deferred to
 * the end of the frame. inGameDataVO holds per-session choices and is reset on every load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserProxy : MonoBehaviour {

	private static UserProxy instance;
	private static GameObject container;

	public UserVO userVO;
	public InGameDataVO inGameDataVO;

	public static UserProxy GetInstance()
	{
		if (!instance)
		{
			container = new GameObject();
			container.name = "UserProxy";
			instance = container.AddComponent(typeof(UserProxy)) as UserProxy;
			instance.initData();

		}
		return instance;
	}

	//-----------------

	void Awake()
	{
		DontDestroyOnLoad(this);
	}


	private void initData(){
		loadUserVO ();
	}

	void Update () {
	
	}


	

	public void saveUserVO(){
		Debug.Log("SAVE USER VO _ __ _ _ _ _ _ _ _ _ _ _ _ _");
		StartCoroutine(saveUserVOCoroutine());
	}

	IEnumerator saveUserVOCoroutine(){
		// Waiting for the end of the frame means the save also reflects changes made later in the
		// same frame.
		yield return new WaitForEndOfFrame();
		PlayerPrefsSerializer.Save<UserVO>("userVO", this.userVO);
	}

	private void loadUserVO(){
		userVO = PlayerPrefsSerializer.Load<UserVO> ("userVO");
		if (userVO == null) {
			userVO = new UserVO();
			initMiniGamesProcess();
			initObjectsProcess();
		}


		// Runs on every load, so session selections never carry over.
		resetInGameData ();
	}

	public void prepareUserVOToGameBase(){
	}

	public void resetInGameData(){
		Debug.Log("RSET INGAME DARTA _ __ _ _ _ _ _ _ _ _ _ _ _ _");
		inGameDataVO = new InGameDataVO ();
	}

	public void userLevelUp(){
		// At USER_LEVEL_MAX the call does nothing, and the pending flag stays as it was.
		if (userVO.level < CommonConstants.USER_LEVEL_MAX) {
			userVO.level++;
			userVO.isPendingToShowUploadLevel = true;
		}
	}

	public void addVPPs(int vppsToAdd){
		userVO.vpps += vppsToAdd;

		int lastLevel = 0;
		int j = 0;
		var vppsLevels = CommonConstants.USER_LEVELS_VPPS_RANGE;
		// lastLevel becomes one past the index of the last threshold reached; with thresholds [0,
		// 100, 300] and 150 vpps it is 2.
		foreach (int item in vppsLevels) {
			if(userVO.vpps >= item){
				lastLevel = j + 1;
			}
			j++;
		}
		
		// Only one level is gained per call even when several thresholds were crossed; otherwise
		// level is set to the computed value, which can lower it.
		if (lastLevel > userVO.level) {
			userLevelUp();			
		} else {
			userVO.level = lastLevel;
		}

		saveUserVO ();
	}

	public void addCoins(int coinsToAdd){
		userVO.coins += coinsToAdd;

		// Negative amounts are accepted and the balance floors at zero.
		if (userVO.coins < 0) {
			userVO.coins = 0;
		}

		saveUserVO ();
	}

	public void removeCoins(int coinsToRemove){
		userVO.coins -= coinsToRemove;
		
		if (userVO.coins < 0) {
			userVO.coins = 0;
		}

		saveUserVO ();
	}



	public void addNewLevel(){
		if (userVO.level >= CommonConstants.USER_LEVEL_MAX) {
			return;
		}

		int lastLevel = 0;
		int j = 0;
		var vppsLevels = CommonConstants.USER_LEVELS_VPPS_RANGE;
		foreach (int item in vppsLevels) {
			if(userVO.vpps >= item){
				lastLevel = j + 1;
			}
			j++;
		}

		// Jumps vpps to the next threshold, so the saved vpps agrees with the raised level; vpps
		// already past the last threshold stay as they are.
		if (lastLevel < vppsLevels.Length) {
			userVO.vpps = vppsLevels [lastLevel];
		}
		userLevelUp ();

		saveUserVO ();


	}




	private void initObjectsProcess(){
		userVO.arrayUserMusicsVO = new List<ShopItemVOBase> ();
		userVO.arrayUserDancesVO = new List<ShopItemVOBase> ();
		userVO.arrayUserToysVO = new List<ShopItemVOBase> ();
		userVO.arrayUserSpecialsVO = new List<ShopItemVOBase> ();

		userVO.arrayUserFoodsVO = new List<ShopItemVOBase> ();
		userVO.arrayUserShowersVO = new List<ShopItemVOBase> ();

		// Every gift enters the new profile with a count of one.
		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopMusicsVO)) {
			item.count = 1;
			userVO.arrayUserMusicsVO.Add(item);
		}

		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopDancesVO)) {
			item.count = 1;
			userVO.arrayUserDancesVO.Add(item);
		}

		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopToysVO)) {
			item.count = 1;
			userVO.arrayUserToysVO.Add(item);
		}

		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopSpecialsVO)) {
			item.count = 1;
			userVO.arrayUserSpecialsVO.Add(item);
		}

		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopFoodsVO)) {
			item.count = 1;
			userVO.arrayUserFoodsVO.Add(item);
		}

		foreach (ShopItemVOBase item  in ShopProxy.GetInstance().getGiftItemsVOInArray(ShopProxy.GetInstance().arrayShopShowersVO)) {
			item.count = 1;
			userVO.arrayUserShowersVO.Add(item);
		}
	}

	/// <summary>
	/// Linear scan that returns the first id match, or null.
	/// </summary>
	public ShopItemVOBase getShopItemVOInArrayById(List<ShopItemVOBase> array, int id){

		foreach (ShopItemVOBase item in array) {
			if(item.id == id){
				return item;
			}
		}

		return null;
	}

	public ShopItemVOBase searchShopItemVO(ShopItemVOBase itemVO){
		List<ShopItemVOBase> array = null;

		// An action outside these six cases leaves array null, and the loop below then throws.
		switch (itemVO.action) {
			case CommonConstants.kActionItemShopMusic:
				array = userVO.arrayUserMusicsVO;
				break;
			case CommonConstants.kActionItemShopDance:
				array = userVO.arrayUserDancesVO;
				break;
			case CommonConstants.kActionItemShopToy:
				array = userVO.arrayUserToysVO;
				break;
			case CommonConstants.kActionItemShopSpecial:
				array = userVO.arrayUserSpecialsVO;
				break;
			case CommonConstants.kActionItemShopFood:
				array = userVO.arrayUserFoodsVO;
				break;
			case CommonConstants.kActionItemShopShower:
				array = userVO.arrayUserShowersVO;
				break;
		}

		foreach (ShopItemVOBase item in array) {
			if(item.id == itemVO.id){
				return item;
			}
		}
		
		return null;
	}

	public void useShopItemVOInArray(ShopItemVOBase itemVO, List<ShopItemVOBase> array){
		

		// Non-consumables are left alone and nothing is saved. A consumable whose count reaches
		// zero is removed from the given list; e.g. count 1 becomes 0 and the item goes.
		if (itemVO.consumable) {
			itemVO.count--;
			if(itemVO.count <= 0){
				array.Remove(itemVO);
			}

			saveUserVO();
		}
	}
	

	private void initMiniGamesProcess(){
		userVO.arrayGames = new List<MiniGameVO> ();

		MiniGameVO memoryGame = new MiniGameVO();
		memoryGame.id = 0;
		memoryGame.name = CommonConstants.kUserGameMemory;
		// Three score slots, one per level, each starting with default values.
		memoryGame.levelsPuntuations = new List<GamePuntuationVO>{new GamePuntuationVO(), new GamePuntuationVO(), new GamePuntuationVO()};
		userVO.arrayGames.Add(memoryGame);

		MiniGameVO puzzleGame = new MiniGameVO();
		puzzleGame.id = 1;
		puzzleGame.name = CommonConstants.kUserGamePuzzle;
		puzzleGame.levelsPuntuations = new List<GamePuntuationVO>{new GamePuntuationVO(), new GamePuntuationVO(), new GamePuntuationVO() };
		userVO.arrayGames.Add(puzzleGame);
	}

	/// <summary>
	/// Names are compared exactly; returns null when no game matches.
	/// </summary>
	public MiniGameVO getMiniGameVOByName(string name){
		foreach(MiniGameVO item in userVO.arrayGames){
			if(item.name == name){
				return item;
			}
		}
		return null;
	}


	
	
}
