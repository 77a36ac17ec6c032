/*
 * Tests what the pet does with items dragged onto it in each room, through Play's drag, tap, touch
 * and press commands. Most tests age the needs with awayMinutes and move to a room with goTo. They
 * then check the pet's flags, animation and needs, the owned items, and the user's vpps and coins
 * as time runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7 to 12: what the pet does with the items dropped on it in each room.</summary>
public class RoomJobsTests {

	[Fact]
	public void aToyDroppedOnThePetIsPlayedWithAndTheFirstPlayLevelsUp() {
		// Playing starts within 0.5 s and raises happiness, and it ends by 2.5 s; that first play
		// takes the user to level 2, with vpps at that level's threshold.
		using (Play play = new Play(awayMinutes: 5)) {
			float happy = Play.pet.happyPercentage;
			play.run("drag toys/content/list/grid/item_301 bip");
			play.wait(0.5f);
			Assert.True(Play.pet.isPlaying);
			Assert.Equal(CommonConstants.kAnimationSitDownPlay, Play.animation);
			Assert.True(Play.pet.happyPercentage > happy);
			play.wait(2f);
			Assert.False(Play.pet.isPlaying);
			Assert.Equal(2, Play.user.level);
			Assert.Equal(CommonConstants.USER_LEVELS_VPPS_RANGE[1], Play.user.vpps);
		}
	}

	[Fact]
	public void eachRoomRefusesWhatABadNeedForbidsAndTheShowerRefusesACleanPet() {
		// After 60 minutes away the shower need is bad, and the toy, the song and the food are all
		// refused with the same shower-bad animation; the food stays owned and vpps stay at 1.
		using (Play play = new Play(awayMinutes: 60)) {
			play.run("drag toys/content/list/grid/item_301 bip");
			play.wait(0.2f);
			Assert.False(Play.pet.isPlaying);
			Assert.Equal(CommonConstants.kAnimationShowerBadNegative, Play.animation);
			play.wait(2f);
			play.goTo(1);
			play.run("tap musics", "drag musics/content/list/grid/item_101 bip");
			Assert.False(Play.pet.isDancing);
			Assert.Equal(CommonConstants.kAnimationShowerBadNegative, Play.animation);
			play.wait(2f);
			play.goTo(2);
			play.run("drag foods/content/list/grid/item_501 bip");
			Assert.Equal(CommonConstants.kAnimationShowerBadNegative, Play.animation);
			Assert.Single(Play.user.arrayUserFoodsVO);
			Assert.Equal(1, Play.user.vpps);
		}
		// A fresh profile is clean, so the shower room refuses a shower with the generic negative
		// extended animation.
		using (Play play = new Play()) {
			play.goTo(3);
			play.run("drag showers/content/list/grid/item_601 bip 1");
			Assert.False(Play.pet.isShowing);
			Assert.Equal(CommonConstants.kAnimationGenericNegativeExtended, Play.animation);
		}
	}

	[Fact]
	public void aSongMakesThePetDanceWithLightsAndNotesAndADanceChangesTheDance() {
		// A song starts dance 1 with lights, notes and song_alegre_1, raises the music need and
		// adds 20 vpps (1 to 21); a dance then switches the animation and adds 20 more (41).
		using (Play play = new Play(awayMinutes: 5)) {
			play.goTo(1);
			float music = Play.pet.musicPercentage;
			play.run("tap musics", "drag musics/content/list/grid/item_101 bip");
			play.wait(3f);
			Assert.True(Play.pet.isDancing);
			Assert.Equal(CommonConstants.kAnimationDance1, Play.animation);
			Assert.True(Play.shown("music/light1") && Play.shown("music/light2"));
			Assert.True(Play.shown("notes/note"));
			Assert.Equal("song_alegre_1", SoundManager.GetInstance().musicsAudioSource.clip.name);
			Assert.True(Play.pet.musicPercentage > music);
			Assert.Equal(21, Play.user.vpps);
			play.run("tap dances", "drag dances/content/list/grid/item_201 bip");
			play.wait(1f);
			Assert.Equal("bip_dance_1", Play.animation);
			Assert.Equal(41, Play.user.vpps);
		}
	}

	[Fact]
	public void foodIsEatenAndUsedUpButRefusedWhenFull() {
		using (Play play = new Play(awayMinutes: 5)) {
			play.goTo(2);
			float hunger = Play.pet.hungryPercentage;
			// Eating takes effect at once: hunger rises by 20, the one gift food is used up and 20
			// vpps are added; eating ends within 2 s.
			play.run("drag foods/content/list/grid/item_501 bip");
			Assert.Equal(CommonConstants.kAnimationEatNormal, Play.animation);
			Assert.Equal(hunger + 20f, Play.pet.hungryPercentage, 1);
			Assert.Empty(Play.user.arrayUserFoodsVO);
			Assert.Equal(21, Play.user.vpps);
			play.wait(2f);
			Assert.False(Play.pet.isEating);
		}
		// A fresh profile is full, so the food is refused and kept.
		using (Play play = new Play()) {
			play.goTo(2);
			play.run("drag foods/content/list/grid/item_501 bip");
			Assert.Equal(CommonConstants.kAnimationGenericNegative, Play.animation);
			Assert.Single(Play.user.arrayUserFoodsVO);
		}
	}

	[Fact]
	public void aShowerHeldOnADirtyPetFillsTheBarAndFadesTheDirt() {
		// After 60 minutes away the pet is dirty, and holding the shower raises the need to
		// between 50 and 70.
		using (Play play = new Play(awayMinutes: 60)) {
			play.goTo(3);
			play.run("drag showers/content/list/grid/item_601 bip 4");
			Assert.InRange(Play.pet.showerPercentage, 50f, 70f);
			SpriteRenderer dirt = Play.home.bipController.transform.Find("bip_shower/dirt").GetComponent<SpriteRenderer>();
			// The dirt's alpha follows the need: 60 percent clean gives alpha 0.4.
			Assert.Equal(1f - Play.pet.showerPercentage / 100f, dirt.color.a, 1);
			// A second hold fills the bar to 100, which starts dance 1 and adds 100 vpps (1 to
			// 101).
			play.run("drag showers/content/list/grid/item_601 bip 3.5");
			Assert.Equal(100f, Play.pet.showerPercentage, 0);
			Assert.Equal(CommonConstants.kAnimationDance1, Play.animation);
			Assert.Equal(101, Play.user.vpps);
		}
	}

	[Fact]
	public void aTiredPetSleepsTheBubblesPayACoinAndItWakesAtFull() {
		// Thirty minutes away leaves sleep bad; tap left moves from happy to the sleep room, where
		// the pet falls asleep, the room goes dark and zzz notes rise.
		using (Play play = new Play(awayMinutes: 30)) {
			play.run("tap left");
			play.wait(5f);
			Assert.True(Play.pet.isSleeping);
			Assert.True(Play.shown("sleep/black"));
			Assert.Equal(CommonConstants.kAnimationSleeping, Play.animation);
			Assert.True(Play.shown("zzzs/note"));
			// Each touched note pays one coin; a touch start is raised before the second touch,
			// after which it pays another coin.
			play.run("touch zzzs/note");
			Assert.Equal(301, Play.user.coins);
			Assert.Equal("301x", Play.text("header/user/coins"));
			EasyTouch.RaiseTouchStart(Play.find("zzzs/note"));
			play.run("touch zzzs/note");
			Assert.Equal(302, Play.user.coins);
			ZZZsController zzzs = Play.find("zzzs").GetComponent<ZZZsController>();
			// Stopping and relaunching the notes gives between 1 and 5 notes after 1.9 s.
			zzzs.stopNotes();
			play.wait(0.1f);
			zzzs.launchNotes();
			play.wait(1.9f);
			int notes = 0;
			for (int i = 0; i < zzzs.transform.childCount; i++) {
				notes += zzzs.transform.GetChild(i).name == "note" ? 1 : 0;
			}
			Assert.InRange(notes, 1, 5);
			// After 15 s more the pet wakes with sleep full, and 100 vpps are added.
			play.wait(15f);
			Assert.False(Play.pet.isSleeping);
			Assert.Equal(100f, Play.pet.sleepPercentage, 0);
			Assert.Equal(101, Play.user.vpps);
		}
	}

	[Fact]
	public void pressingThePetMakesItLaughAndHappierWhileHeld() {
		using (Play play = new Play(awayMinutes: 5)) {
			play.goTo(2);
			float happy = Play.pet.happyPercentage;
			// Holding the press for 1 s keeps the laugh going and adds more than 1 to happiness;
			// release ends it.
			play.run("press bip");
			play.wait(1f);
			Assert.Equal(CommonConstants.kAnimationLaught, Play.animation);
			Assert.True(Play.pet.happyPercentage > happy + 1f);
			play.run("release bip");
			Assert.False(Play.pet.isLaught);
		}
	}
}
