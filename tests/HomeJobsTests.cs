/*
 * Tests the pet's home end to end through Play. It covers the start from the logos to the first
 * room, a new profile's contents, saves that survive a quit, needs wearing down over the time
 * away, the idle animation picked from the needs, and sliding between rooms. Each test starts its
 * own Play, often with awayMinutes to age the needs, and checks scenes, shown paths, labels and
 * the pet's animation.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 6 and 16: the start, the profile, its save, the needs and the rooms.</summary>
public class HomeJobsTests {

	[Fact]
	public void startGoesFromLogosThroughThePreloaderToTheFirstRoom() {
		// With only 1 s of start the logos are still up; the preloader is on by 2.5 s, and the
		// base scene with the happy room by 6 s.
		using (Play play = new Play(startSeconds: 1f)) {
			Assert.True(Play.shown("logos/logo"));
			play.wait(1.5f);
			Assert.Equal(CommonConstants.SECTION_PRELOAD, Application.loadedLevel);
			Assert.True(Play.shown("preload/circle_1") || Play.shown("preload/circle_2") || Play.shown("preload/circle_3"));
			play.wait(3.5f);
			Assert.Equal(CommonConstants.SECTION_BASE, Application.loadedLevel);
			Assert.True(Play.shown("rooms/happy"));
			Assert.Equal(CommonConstants.kAnimationSitDownIdle, Play.animation);
		}
	}

	[Fact]
	public void aNewProfileHasTheStartCoinsLevelAndOneOfEachGift() {
		using (Play play = new Play()) {
			Assert.Equal(300, Play.user.coins);
			Assert.Equal(1, Play.user.level);
			// The header writes coins with a trailing x and the level as two digits.
			Assert.Equal("300x", Play.text("header/user/coins"));
			Assert.Equal("LEVEL 01", Play.text("header/user/level"));
			foreach (List<ShopItemVOBase> owned in new[] { Play.user.arrayUserMusicsVO, Play.user.arrayUserDancesVO, Play.user.arrayUserToysVO, Play.user.arrayUserFoodsVO, Play.user.arrayUserShowersVO }) {
				Assert.NotEmpty(owned);
				Assert.All(owned, item => { Assert.True(item.isGift); Assert.Equal(1, item.count); });
			}
		}
	}

	[Fact]
	public void progressComesBackAfterAQuit() {
		string saves;
		float hunger;
		using (Play play = new Play()) {
			// The second Play reuses this save folder, so it loads what the quit wrote.
			saves = play.saves;
			UserProxy.GetInstance().addCoins(25);
			Play.pet.hungryPercentage = 40f;
			hunger = Play.pet.hungryPercentage;
			// Dragging a toy is what sets the drag tutorial flag checked after the reload.
			play.run("drag toys/content/list/grid/item_301 bip");
			play.quit();
			Play again = new Play(saves: saves);
			Assert.Equal(325, Play.user.coins);
			Assert.True(Play.user.isShowTutorialDragBase);
			Assert.Equal(40f, Play.pet.hungryPercentage, 0);
			Assert.NotEmpty(Play.user.arrayUserToysVO);
			again.Dispose();
		}
	}

	[Fact]
	public void needsWearByTheirRateForTheTimeAwayAndStopAtTheFloor() {
		using (Play play = new Play(awayMinutes: 10)) {
			// Ten minutes away is 600 s of wear; music drops 0.09 per second, from 100 to 46 at
			// 600 s, and the range leaves 10 s of slack for the startup run.
			Assert.InRange(Play.pet.musicPercentage, 100 - 0.09f * 610, 100 - 0.09f * 600);
			Assert.InRange(Play.pet.showerPercentage, 100 - 0.03f * 610, 100 - 0.03f * 600);
			Assert.InRange(Play.pet.sleepPercentage, 100 - 0.06f * 610, 100 - 0.06f * 600);
		}
		using (Play play = new Play(awayMinutes: 600)) {
			// After 600 minutes, hunger and happiness both stop at the 12.5 floor.
			Assert.Equal(12.5f, Play.pet.hungryPercentage);
			Assert.Equal(12.5f, Play.pet.happyPercentage);
		}
	}

	[Fact]
	public void theIdleAnimationFollowsTheNeeds() {
		// Each time away leaves a different need bad, and that need picks the idle animation: 60
		// minutes gives shower, 30 gives sleep, 18 gives hunger.
		using (Play play = new Play(awayMinutes: 60)) {
			Assert.True(Play.home.bipController.isShowerBad);
			Assert.Equal(CommonConstants.kAnimationShowerBad, Play.animation);
		}
		using (Play play = new Play(awayMinutes: 30)) {
			Assert.True(Play.home.bipController.isSleepBad);
			Assert.Equal(CommonConstants.kAnimationSleepBad, Play.animation);
		}
		using (Play play = new Play(awayMinutes: 18)) {
			Assert.True(Play.home.bipController.isHungryBad);
			Assert.Equal(CommonConstants.kAnimationHungryBad, Play.animation);
		}
		using (Play play = new Play(awayMinutes: 8)) {
			play.run("tap right");
			play.wait(3f);
			Assert.Equal(CommonConstants.kAnimationIdleMed, Play.animation);
			// Lowering music and happiness to 30 turns the idle to bad, and lowering them to the
			// 12.5 floor turns it to very bad, each within half a second.
			Play.pet.musicPercentage = Play.pet.happyPercentage = 30f;
			play.wait(0.5f);
			Assert.Equal(CommonConstants.kAnimationIdleBad, Play.animation);
			Play.pet.musicPercentage = Play.pet.happyPercentage = 12.5f;
			play.wait(0.5f);
			Assert.Equal(CommonConstants.kAnimationIdleVeryBad, Play.animation);
		}
	}

	[Fact]
	public void leftAndRightSlideThroughTheFiveRoomsAndWrap() {
		using (Play play = new Play()) {
			// Starting on happy, each tap right moves one room in this order, and the fifth wraps
			// back to happy; tap left from happy reaches sleep.
			string[] order = { "music", "hungry", "shower", "sleep", "happy" };
			foreach (string room in order) {
				play.run("tap right");
				play.wait(4f);
				Assert.True(Play.shown("rooms/" + room), room);
				Assert.Equal(room, Play.home.activeRoom.name);
				int pos = Play.home.posRoom;
				Assert.True(Play.shown("meters/meter_" + room + "/on_show"));
			}
			play.run("tap left");
			play.wait(4f);
			Assert.Equal("sleep", Play.home.activeRoom.name);
			// The sleep meter's fill is the need as a fraction, so 60 percent gives 0.6.
			Assert.Equal(Play.pet.sleepPercentage / 100f, Play.find("meters/meter_sleep").GetComponent<UI2DSprite>().fillAmount, 2);
		}
	}
}
