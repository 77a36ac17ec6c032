/*
 * Xunit tests drive the pet game through a Play harness and check the shop, its first-visit
 * tutorial, levelling up, the header labels, the camera and the games home. Each test opens a Play
 * in a using block so it is disposed at the end. It feeds tap and drag commands to run and
 * advances time with wait. It then reads state through Play.user, the UserProxy and ShopProxy
 * singletons, and UI lookups by path. Most tests first call reachLevelTwo, because a level-1 user
 * starts at level 1.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 18: shop, its tutorial, level up, header, photo and the games home.</summary>
public class ShopJobsTests {

	/// <summary>The first play with the toy at level 1 levels up; the popup ends about 11 s later.</summary>
	static void reachLevelTwo(Play play) {
		play.run("drag toys/content/list/grid/item_301 bip");
		// Sixteen seconds lets the level-up popup open, pay its coins and close, so the shop and
		// games buttons are showing afterwards.
		play.wait(16f);
		Assert.Equal(2, Play.user.level);
	}

	static GameObject shopItem(int n) {
		return Play.find("grid/shop_item(Clone)#" + n);
	}

	[Fact]
	public void theShopShowsEachItemsStateAndABuyTakesTheCoins() {
		using (Play play = new Play()) {
			reachLevelTwo(play);
			play.run("tap shop");
			play.wait(1f);
			// On the first visit the toys tab stays disabled until a food is bought, so a buy must
			// come before the tap on toys.
			play.run("tap shop_item(Clone)#3/buy", "tap window/toys");
			Assert.True(Play.shown("shop_item(Clone)#1/owned"));
			Assert.True(Play.shown("shop_item(Clone)#3/locked"));
			play.run("tap shop_item(Clone)#2/buy");
			// The header test shows 450 coins after level two, so these two buys together cost
			// 300.
			Assert.Equal(150, Play.user.coins);
			Assert.Equal("150x", Play.text("header/user/coins"));
			Assert.Equal(700, Play.user.vpps);
			Assert.True(Play.shown("shop_item(Clone)#2/owned"));
			Assert.NotNull(UserProxy.GetInstance().getShopItemVOInArrayById(Play.user.arrayUserToysVO, 302));
			play.run("tap window/foods", "tap shop_item(Clone)#3/buy");
			// The count is 2 because this food was also bought before the switch to toys.
			Assert.Equal("2", Play.text("shop_item(Clone)#3/count"));
			Assert.True(Play.shown("shop_item(Clone)#1/no_coins"));
			// The first page has no previous page, so prev stays disabled until next is tapped.
			Assert.False(Play.find("window/prev").GetComponent<UIButton>().isEnabled);
			play.run("tap window/next");
			Assert.True(Play.find("window/prev").GetComponent<UIButton>().isEnabled);
		}
	}

	[Fact]
	public void theFirstShopVisitSellsOnlyFoodAndClosingTakesThePetToTheFoodRoom() {
		using (Play play = new Play()) {
			reachLevelTwo(play);
			play.run("tap shop");
			play.wait(1f);
			Assert.True(Play.find("window/foods").GetComponent<UIToggle>().value);
			Assert.False(Play.find("window/toys").GetComponent<UIButton>().isEnabled);
			Assert.False(Play.find("window/next").GetComponent<UIButton>().isEnabled);
			// Tapping the disabled toys tab must leave foods selected.
			play.run("tap window/toys");
			Assert.False(Play.find("window/toys").GetComponent<UIToggle>().value);
			Assert.True(Play.find("window/foods").GetComponent<UIToggle>().value);
			play.run("tap shop_item(Clone)#1/buy");
			Assert.True(Play.user.isShowTutorialShop);
			Assert.True(Play.find("window/toys").GetComponent<UIButton>().isEnabled);
			play.run("tap close");
			// Closing the shop after the tutorial buy moves the pet to the hungry room, and the
			// wait lets that move finish.
			play.wait(4f);
			Assert.Equal(CommonConstants.kRoomNameHungry, Play.home.activeRoom.name);
			Assert.Equal("2x", Play.text("foods/content/list/grid/item_501/title"));
			Assert.True(Play.pet.hungryPercentage <= 75f);
			play.run("drag foods/content/list/grid/item_501 bip");
			// Feeding by drag uses one unit of the food.
			Assert.Equal("1x", Play.text("foods/content/list/grid/item_501/title"));
		}
	}

	[Fact]
	public void reachingAThresholdOpensTheLevelUpPopupThatUnlocksItemsAndPaysTheLevelsCoins() {
		using (Play play = new Play()) {
			play.run("drag toys/content/list/grid/item_301 bip");
			play.wait(3f);
			Assert.Equal("LEVEL 02", Play.text("popup_upload_level(Clone)/level"));
			// The popup shows one child per item that level 2 unlocks.
			Assert.Equal(ShopProxy.GetInstance().getItemsVOInNewLevel(2).Count, Play.find("unlocked").transform.childCount);
			Assert.False(Play.shown("shop"));
			play.wait(9f);
			Assert.False(Play.shown("unlocked/item_unblock(Clone)/locked"));
			// Index 1 holds the reward for reaching level 2, and the user had 300 coins before it
			// was paid.
			Assert.Equal(300 + CommonConstants.USER_LEVELS_COINS_WHEN_UPLOAD_LEVEL[1], Play.user.coins);
			play.wait(5f);
			Assert.False(Play.shown("popup_upload_level(Clone)"));
			Assert.True(Play.shown("shop") && Play.shown("games"));
		}
	}

	[Fact]
	public void theHeaderLabelsFollowTheLevelAndTheCoins() {
		using (Play play = new Play()) {
			play.run("drag toys/content/list/grid/item_301 bip");
			play.wait(4f);
			Assert.Equal("LEVEL 02", Play.text("header/user/level"));
			play.wait(8f);
			// The label counts up toward the new total, so partway through it lies strictly
			// between 300 and 450.
			int shown = int.Parse(Play.text("header/user/coins").TrimEnd('x'));
			Assert.InRange(shown, 301, 449);
			play.wait(3f);
			Assert.Equal("450x", Play.text("header/user/coins"));
		}
	}

	[Fact]
	public void theCameraSavesThePictureAndHandsItToTheShareIntent() {
		using (Play play = new Play()) {
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			// Console output is captured because the share intent is printed there, and finally
			// restores the console even if run throws.
			Console.SetOut(printed);
			try {
				play.run("tap camera");
				play.wait(1.5f);
			} finally {
				Console.SetOut(console);
			}
			byte[] png = File.ReadAllBytes(Path.Combine(play.saves, "MyImage.png"));
			// Latin1 maps each byte to one character, so this compares the four-byte PNG
			// signature.
			Assert.Equal("\u0089PNG", System.Text.Encoding.Latin1.GetString(png, 0, 4));
			Assert.Contains("android.intent.action.SEND", printed.ToString());
			Assert.Contains("MyImage.png", printed.ToString());
		}
	}

	[Fact]
	public void theGamesHomePicksAGameAndLevelAndPlayOpensItsScene() {
		using (Play play = new Play()) {
			reachLevelTwo(play);
			play.run("tap games");
			play.wait(2f);
			Assert.Equal(CommonConstants.SECTION_HOME_GAMES, Application.loadedLevel);
			Assert.Equal("LEVEL 03", Play.text("grid/item(Clone)#3/title"));
			play.run("tap puzzle", "tap next", "tap play");
			play.wait(2f);
			Assert.Equal(CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_2, Application.loadedLevel);
			Assert.Equal(2, UserProxy.GetInstance().inGameDataVO.levelGameSelected);
			Assert.Equal(CommonConstants.kUserGamePuzzle, UserProxy.GetInstance().inGameDataVO.keyGameSelected);
		}
		// This Play starts in the games home itself, with no level-up first.
		using (Play play = new Play(scene: CommonConstants.SECTION_HOME_GAMES)) {
			play.run("tap grid/item(Clone)#3");
			play.wait(2f);
			Assert.Equal(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_3, Application.loadedLevel);
			Assert.Equal(3, UserProxy.GetInstance().inGameDataVO.levelGameSelected);
		}
		using (Play play = new Play()) {
			reachLevelTwo(play);
			play.run("tap games");
			play.wait(2f);
			play.run("tap close");
			play.wait(1f);
			// Closing the games home passes through the preload scene before base loads about
			// three seconds later.
			Assert.Equal(CommonConstants.SECTION_PRELOAD, Application.loadedLevel);
			play.wait(3f);
			Assert.Equal(CommonConstants.SECTION_BASE, Application.loadedLevel);
		}
	}
}
