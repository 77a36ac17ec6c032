/*
 * Tests the game's rules directly on the proxies, using a running Play for the singletons and,
 * where the pet reacts, the food room. It covers levels and vpps, coins, using and finding owned
 * items, the catalogue, buying, saving a profile, the need limits and the special items. The need
 * helper returns a reference to one of the pet's five need fields, so tests read and set them by
 * name in loops and theories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: levels, coins, items, the catalogue, saves, needs, specials.</summary>
public class RulesTests {

	/// <summary>
	/// Returns a reference, so need(x) = 50f writes the pet's field; any name not matched falls
	/// through to sleep.
	/// </summary>
	static ref float need(string type) {
		CharacterVO pet = Play.pet;
		switch (type) {
			case "music": return ref pet.musicPercentage;
			case "happy": return ref pet.happyPercentage;
			case "shower": return ref pet.showerPercentage;
			case "hungry": return ref pet.hungryPercentage;
			default: return ref pet.sleepPercentage;
		}
	}

	static readonly string[] needs = { "music", "happy", "shower", "hungry", "sleep" };

	static List<int> ids(List<ShopItemVOBase> items) {
		return items.ConvertAll(item => item.id);
	}

	/// <summary>In the food room, owns one of the catalogue's special and drags it onto the pet.</summary>
	static void feedSpecial(Play play, int id) {
		// The catalogue object itself is added to the user's specials with count 1, so the user's
		// entry and the catalogue entry are one object.
		ShopItemVOBase special = ShopProxy.GetInstance().arrayShopSpecialsVO.Find(item => item.id == id);
		special.count = 1;
		Play.user.arrayUserSpecialsVO.Add(special);
		// Tapping a shown toggle closes it, so an open specials list is closed first; the next tap
		// reopens it, and the drag path names the item by id.
		if (Play.shown("specials/content")) {
			play.run("tap specials");
		}
		play.run("tap specials", "drag specials/content/list/grid/item_" + id + " bip");
	}

	[Fact]
	public void vppsRaiseTheLevelOneStepPerCallAndNeverPastTheirThresholds() {
		using (Play play = new Play()) {
			UserProxy users = UserProxy.GetInstance();
			// From a fresh profile, 2500 vpps climb only one level per call: 2 now, 3 on the next
			// call with 0, and no further.
			users.addVPPs(2500);
			Assert.Equal(2, Play.user.level);
			Assert.True(Play.user.isPendingToShowUploadLevel);
			users.addVPPs(0);
			Assert.Equal(3, Play.user.level);
			users.addVPPs(0);
			Assert.Equal(3, Play.user.level);
			// A level set higher than the vpps reach comes back to 3 on the next call, while 30000
			// vpps keep level 10.
			Play.user.level = 6;
			users.addVPPs(10);
			Assert.Equal(3, Play.user.level);
			Play.user.vpps = 30000;
			Play.user.level = 10;
			users.addVPPs(10);
			Assert.Equal(10, Play.user.level);
		}
	}

	[Fact]
	public void aNewLevelJumpsTheVppsToTheNextThresholdUpToLevelTen() {
		using (Play play = new Play()) {
			UserProxy users = UserProxy.GetInstance();
			// Each new level raises vpps to that level's threshold, 600 for level 2 and 2000 for
			// level 3, but leaves vpps already above it (20500 at level 9) alone; level 10 is the
			// top, and a further call changes nothing.
			users.addNewLevel();
			Assert.Equal(2, Play.user.level);
			Assert.Equal(600, Play.user.vpps);
			users.addNewLevel();
			Assert.Equal(3, Play.user.level);
			Assert.Equal(2000, Play.user.vpps);
			Play.user.level = 8;
			Play.user.vpps = 20500;
			users.addNewLevel();
			Assert.Equal(9, Play.user.level);
			Assert.Equal(20500, Play.user.vpps);
			Play.user.level = 9;
			Play.user.vpps = 16500;
			users.addNewLevel();
			Assert.Equal(10, Play.user.level);
			Assert.Equal(20000, Play.user.vpps);
			users.addNewLevel();
			Assert.Equal(10, Play.user.level);
			Assert.Equal(20000, Play.user.vpps);
		}
	}

	[Fact]
	public void coinsNeverGoBelowZero() {
		using (Play play = new Play()) {
			UserProxy users = UserProxy.GetInstance();
			// 300 - 120 = 180, then 180 - 500 clamps to 0; adding -100 to 70 also clamps to 0.
			users.removeCoins(120);
			Assert.Equal(180, Play.user.coins);
			users.removeCoins(500);
			Assert.Equal(0, Play.user.coins);
			users.addCoins(70);
			Assert.Equal(70, Play.user.coins);
			users.addCoins(-100);
			Assert.Equal(0, Play.user.coins);
		}
	}

	[Fact]
	public void usingAnItemUsesUpConsumablesOnlyAndOwnedItemsAreFoundByActionAndId() {
		using (Play play = new Play()) {
			UserProxy users = UserProxy.GetInstance();
			List<ShopItemVOBase> foods = Play.user.arrayUserFoodsVO, toys = Play.user.arrayUserToysVO;
			ShopItemVOBase food = foods[0], toy = toys[0];
			// A consumable loses one per use and leaves the list at zero; the toy is not consumed
			// and stays at 1.
			food.count = 2;
			users.useShopItemVOInArray(food, foods);
			Assert.Equal(1, food.count);
			Assert.Contains(food, foods);
			users.useShopItemVOInArray(food, foods);
			Assert.DoesNotContain(food, foods);
			users.useShopItemVOInArray(toy, toys);
			Assert.Equal(1, toy.count);
			Assert.Contains(toy, toys);
			// The search matches both action and id, so the right id under another action, or an
			// id that is not owned, gives null.
			Assert.Same(toy, users.searchShopItemVO(new ShopItemVOBase { action = "toy", id = 301 }));
			Assert.Same(Play.user.arrayUserShowersVO[0], users.searchShopItemVO(new ShopItemVOBase { action = "shower", id = 601 }));
			Assert.Null(users.searchShopItemVO(new ShopItemVOBase { action = "music", id = 301 }));
			Assert.Null(users.searchShopItemVO(new ShopItemVOBase { action = "toy", id = 302 }));
		}
	}

	[Fact]
	public void theCatalogueHasSixCategoriesItsGiftsAndTheItemsOfEachLevel() {
		using (Play play = new Play()) {
			ShopProxy shop = ShopProxy.GetInstance();
			List<ShopItemVOBase>[] categories = { shop.arrayShopMusicsVO, shop.arrayShopDancesVO, shop.arrayShopToysVO, shop.arrayShopSpecialsVO, shop.arrayShopFoodsVO, shop.arrayShopShowersVO };
			int[] counts = { 4, 3, 4, 8, 6, 3 };
			for (int i = 0; i < 6; i++) {
				Assert.Equal(counts[i], categories[i].Count);
				// Ids are numbered by category, so 406 / 100 = 4, the specials.
				Assert.All(categories[i], item => { Assert.Equal(i + 1, item.idCategory); Assert.Equal(i + 1, item.id / 100); });
			}
			// The sixth special is the level-up item: level 7, 800 coins, consumable.
			ShopItemVOBase levelUp = shop.arrayShopSpecialsVO[5];
			Assert.Equal(new object[] { 406, 7, 800, true, "special", "levelup" }, new object[] { levelUp.id, levelUp.level, levelUp.coins, levelUp.consumable, levelUp.action, levelUp.powerType });
			// Food 501 is the only gift among the foods, the specials have none, and each new
			// level lists the items it adds.
			Assert.Equal(new[] { 501 }, ids(shop.getGiftItemsVOInArray(shop.arrayShopFoodsVO)));
			Assert.Empty(shop.getGiftItemsVOInArray(shop.arrayShopSpecialsVO));
			Assert.Equal(new[] { 302, 401, 503 }, ids(shop.getItemsVOInNewLevel(2)));
			Assert.Equal(new[] { 102, 402, 504, 602 }, ids(shop.getItemsVOInNewLevel(3)));
		}
	}

	[Fact]
	public void buyingAddsTheItemOnceThenCountsItTakesTheCoinsAndGives50Vpps() {
		using (Play play = new Play()) {
			// Item 502 costs 100 coins and gives 50 vpps: coins go from 300 to 200 and vpps from 1
			// to 51.
			ShopItemVOBase cookie = ShopProxy.GetInstance().arrayShopFoodsVO.Find(item => item.id == 502);
			bool done = false;
			ShopProxy.GetInstance().buyItemVO(cookie, ok => done = ok);
			Assert.True(done);
			ShopItemVOBase owned = UserProxy.GetInstance().getShopItemVOInArrayById(Play.user.arrayUserFoodsVO, 502);
			Assert.Equal(1, owned.count);
			Assert.Equal(200, Play.user.coins);
			Assert.Equal(51, Play.user.vpps);
			// A second buy only counts up the same entry, so the foods list holds two entries, the
			// gift and 502; coins go to 100 and vpps to 101.
			ShopProxy.GetInstance().buyItemVO(cookie);
			Assert.Equal(2, owned.count);
			Assert.Equal(2, Play.user.arrayUserFoodsVO.Count);
			Assert.Equal(100, Play.user.coins);
			Assert.Equal(101, Play.user.vpps);
		}
	}

	[Fact]
	public void aSavedProfileLoadsBackWithItsListsAndAnAbsentKeyGivesNull() {
		using (Play play = new Play()) {
			UserVO saved = new UserVO { coins = 42, level = 4, vpps = 4100, isShowTutorialShop = true };
			saved.puzzlesStyles.AddRange(new[] { 2, 5 });
			saved.arrayUserFoodsVO = new List<ShopItemVOBase> { new ShopItemVOBase { id = 502, count = 3, consumable = true, action = "food", powerPercentage = 30 } };
			saved.arrayGames = new List<MiniGameVO> { new MiniGameVO { name = "kUserGameMemory", levelsPuntuations = new List<GamePuntuationVO> { new GamePuntuationVO { puntuationInt = 7 } } } };
			// The round trip keeps plain fields, int lists and the nested item and game lists; a
			// key that was never saved loads as null.
			PlayerPrefsSerializer.Save("rules", saved);
			UserVO loaded = PlayerPrefsSerializer.Load<UserVO>("rules");
			Assert.Equal(new object[] { 42, 4, 4100, true }, new object[] { loaded.coins, loaded.level, loaded.vpps, loaded.isShowTutorialShop });
			Assert.Equal(new[] { 2, 5 }, loaded.puzzlesStyles);
			ShopItemVOBase food = Assert.Single(loaded.arrayUserFoodsVO);
			Assert.Equal(new object[] { 502, 3, true, "food", 30f }, new object[] { food.id, food.count, food.consumable, food.action, food.powerPercentage });
			Assert.Equal(7, loaded.arrayGames[0].levelsPuntuations[0].puntuationInt);
			Assert.Null(PlayerPrefsSerializer.Load<UserVO>("absent"));
		}
	}

	[Fact]
	public void needsRiseUpTo100AndFallDownTo12AndAHalf() {
		using (Play play = new Play()) {
			CharacterProxy pets = CharacterProxy.GetInstance();
			Action<float>[] adds = { pets.addMusicPercentage, pets.addHappyPercentage, pets.addShowerPercentage, pets.addHungryPercentage, pets.addSleepPercentage };
			Action<float>[] removes = { pets.removeMusicPercentage, pets.removeHappyPercentage, pets.removeShowerPercentage, pets.removeHungryPercentage, pets.removeSleepPercentage };
			for (int i = 0; i < needs.Length; i++) {
				// For each need: 50 + 10 = 60, then + 60 clamps to 100, then - 30 = 70, and 70 -
				// 80 clamps at 12.5.
				need(needs[i]) = 50f;
				adds[i](10f);
				Assert.Equal(60f, need(needs[i]));
				adds[i](60f);
				Assert.Equal(100f, need(needs[i]));
				removes[i](30f);
				Assert.Equal(70f, need(needs[i]));
				removes[i](80f);
				Assert.Equal(12.5f, need(needs[i]));
			}
		}
	}

	[Theory]
	[InlineData(401, "hungry")]
	[InlineData(402, "music")]
	[InlineData(403, "happy")]
	[InlineData(404, "shower")]
	[InlineData(405, "sleep")]
	public void aSpecialRaisesItsNeedAndGives300Vpps(int id, string type) {
		using (Play play = new Play()) {
			// goTo(2) is the food room; each special adds 50 to its need (40 to 90) and 300 vpps
			// (1 to 301), and is used up.
			play.goTo(2);
			need(type) = 40f;
			feedSpecial(play, id);
			Assert.Equal(90f, need(type), 0);
			Assert.Equal(301, Play.user.vpps);
			Assert.Equal(CommonConstants.kAnimationEatSpecial, Play.animation);
			Assert.Empty(Play.user.arrayUserSpecialsVO);
			// The other needs are left alone and stay above 95 on a fresh profile.
			foreach (string other in needs) {
				Assert.True(other == type || need(other) > 95f, other);
			}
		}
	}

	[Fact]
	public void theFullSpecialFillsEveryNeedDoubleCoinsDoublesAndLevelUpRaisesTheLevel() {
		using (Play play = new Play()) {
			play.goTo(2);
			foreach (string type in needs) {
				need(type) = 30f;
			}
			// Special 407 fills every need from 30 to 100.
			feedSpecial(play, 407);
			Assert.All(needs, type => Assert.Equal(100f, need(type), 0));
			play.wait(2f);
			// Coins go from 300 to 250 so that special 408, which doubles them, lands on 500; its
			// 300 vpps bring the total to 601.
			UserProxy.GetInstance().addCoins(-50);
			feedSpecial(play, 408);
			Assert.Equal(500, Play.user.coins);
			Assert.Equal("500x", Play.text("header/user/coins"));
			Assert.Equal(601, Play.user.vpps);
		}
		using (Play play = new Play()) {
			play.goTo(2);
			// The level-up special raises the level as addNewLevel does, to 2 with vpps at its 600
			// threshold.
			feedSpecial(play, 406);
			Assert.Equal(2, Play.user.level);
			Assert.Equal(600, Play.user.vpps);
			Assert.Equal("LEVEL 02", Play.text("header/user/level"));
		}
	}

	[Fact]
	public void theFoodRoomRefusesFoodFrom98Hunger() {
		using (Play play = new Play()) {
			play.goTo(2);
			// Food is refused from 98 hunger but taken at 97.9, where 97.9 + 20 clamps to 100.
			Play.pet.hungryPercentage = 98f;
			play.run("drag foods/content/list/grid/item_501 bip");
			Assert.Equal(CommonConstants.kAnimationGenericNegative, Play.animation);
			Assert.Single(Play.user.arrayUserFoodsVO);
			play.wait(2f);
			Play.pet.hungryPercentage = 97.9f;
			play.run("drag foods/content/list/grid/item_501 bip");
			Assert.Equal(CommonConstants.kAnimationEatNormal, Play.animation);
			Assert.Empty(Play.user.arrayUserFoodsVO);
			Assert.Equal(100f, Play.pet.hungryPercentage);
		}
	}
}
