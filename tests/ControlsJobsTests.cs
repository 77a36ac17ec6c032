/*
 * Tests the settings, pause, finish and level-list popups, the sound manager, the memory game's
 * home screen, a toggle group and the frame-time label, all through Play. The helpers build each
 * popup on whatever scene is loaded, under its ui_root. Each one adds the component, gives it the
 * child objects and sprites it reads, and hooks its callbacks to add a tag to a shared list. Each
 * test then presses buttons or taps paths and moves time on with play.wait. It checks which tags
 * arrived and whether they came at once or only after the popup slid out, and whether paths still
 * resolve through Play.shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 19 to 26: the settings popup, the sound, and the controls no scene of the game opens (built
/// here the way the host builds its prefabs, on a mini-game or games-home scene's UI root).
/// </summary>
public class ControlsJobsTests {

	/// <summary>
	/// Thin wrappers over the host's builders so the helpers read alike; make passes zero for both
	/// numeric arguments and can create the object inactive.
	/// </summary>
	static GameObject make(string name, Transform parent, bool active = true) {
		return GameHost.make(name, parent, 0, 0, active);
	}

	static UI2DSprite sprite(string name, Transform parent) {
		return GameHost.uiSprite(name, parent);
	}

	/// <summary>
	/// Looked up on each use, so a popup built after a scene change lands on the new scene's
	/// ui_root rather than the old one.
	/// </summary>
	static Transform ui { get { return Play.find("ui_root").transform; } }

	static Play miniGame() {
		// Opens straight on the first memory level and waits only 0.1 s instead of Play's default
		// 6 s, which leaves the popups' opening animations for the test to time.
		return new Play(scene: CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1, startSeconds: 0.1f);
	}

	/// <summary>
	/// Each callback adds a fixed tag to calls, so a test can check which buttons fired and in what
	/// order; several popups may share one list.
	/// </summary>
	static PopupGamePause pausePopup(List<string> calls) {
		PopupGamePause popup = make("pause", ui).AddComponent<PopupGamePause>();
		popup.background = sprite("background", popup.transform);
		popup.window = sprite("window", popup.transform).transform;
		popup.callbackOnContinue += () => calls.Add("resume");
		popup.callbackOnRestart += () => calls.Add("restart");
		popup.callbackOnSettings += () => calls.Add("settings");
		popup.callbackOnExit += () => calls.Add("exit");
		return popup;
	}

	static PopupGameFinish finishPopup(List<string> calls) {
		PopupGameFinish popup = make("finish", ui).AddComponent<PopupGameFinish>();
		popup.background = sprite("background", popup.transform);
		popup.window = sprite("window", popup.transform).transform;
		// Built inactive, so the record badge stays hidden unless setPuntuation is told the score
		// is a new record.
		popup.newRecordTransform = make("record", popup.window, false).transform;
		popup.labelPuntuation = make("score", popup.window).AddComponent<UILabel>();
		popup.labelBestPuntuation = make("best", popup.window).AddComponent<UILabel>();
		// The clip the finish test later expects among the sound manager's one-shots once the
		// window opens.
		popup.soundInitWindow = Resources.Load<AudioClip>("audios/fx_unlock");
		popup.callbackOnContinue += () => calls.Add("resume");
		popup.callbackOnRestart += () => calls.Add("restart");
		popup.callbackOnExit += () => calls.Add("exit");
		return popup;
	}

	static PopupListGamesV2 levelsPopup(List<string> calls) {
		GameObject go = make("levels", ui);
		PopupListGamesV2 popup = go.AddComponent<PopupListGamesV2>();
		popup.background = sprite("background", go.transform);
		popup.window = make("window", go.transform).transform;
		// Scroll items are cloned from this prefab's ScrollItemSimple, and the clones show up in
		// the grid as item(Clone).
		popup.templateItemSimple = Resources.Load<GameObject>("Prefabs/scroll_item").GetComponent<ScrollItemSimple>();
		// Three level sprites per game, which is why the test expects three children in the grid
		// after opening.
		popup.arraySpritesLevelsMemory = new List<Sprite>(GameHost.arts("memory", 3));
		popup.arraySpritesLevelsPuzzle = new List<Sprite>(GameHost.arts("puzzle", 3));
		// Creates the scroll view and its grid under the window and returns both through the out
		// fields the popup reads.
		GameHost.scroll(popup.window, out popup.scrollView, out popup.grid);
		// Each button is wired to a popup method by name, so these strings must match the methods
		// of PopupListGamesV2; the close button sits on the popup root, not on the window, so its
		// path is levels/close.
		popup.buttonPrev = GameHost.button("prev", popup.window, popup, "prevItem");
		popup.buttonNext = GameHost.button("next", popup.window, popup, "nextItem");
		popup.buttonCategory1 = GameHost.toggleButton("memory", popup.window, popup, "onPressCategory1");
		popup.buttonCategory2 = GameHost.toggleButton("puzzle", popup.window, popup, "onPressCategory2");
		popup.buttonPlay = GameHost.button("play", popup.window, popup, "onPressPlay").GetComponent<UI2DSprite>();
		popup.buttonClose = GameHost.button("close", go.transform, popup, "onPressExit").GetComponent<UI2DSprite>();
		popup.callbackOnMemory += () => calls.Add("memory");
		popup.callbackOnPuzzle += () => calls.Add("puzzle");
		popup.callbackOnExit += () => calls.Add("exit");
		return popup;
	}

	static GameMemoryHomeController memoryHome() {
		GameObject go = make("memory_home", ui);
		GameMemoryHomeController home = go.AddComponent<GameMemoryHomeController>();
		// The settings popup is a prefab; opening it puts a (Clone) under memory_home/popups, as
		// the memory home test checks.
		home.popupSettings = Resources.Load<GameObject>("Prefabs/popup_settings").transform;
		GameHost.section(home, go.transform);
		return home;
	}

	static LyteToggle lyteToggle(string name, LyteToggleGroup group) {
		GameObject go = make(name, group.transform);
		LyteToggle toggle = go.AddComponent<LyteToggle>();
		// The click goes to the toggle's onPress by name, and that is what a tap command on the
		// toggle's path reaches.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(toggle, "onPress"));
		toggle.group = group;
		toggle.buttonSelected = make("selected", go.transform);
		toggle.buttonNormal = make("normal", go.transform);
		toggle.contentToShow = make("content", go.transform);
		// The group only knows the toggles added to lis, so it must be given a list before any
		// toggle is created.
		group.lis.Add(toggle);
		return toggle;
	}

	[Fact]
	public void theSettingsPopupSlidesInAndExitClosesItAfterSlidingOut() {
		// The window starts 20 units below where it rests, is part way up after 0.05 s and settles
		// at 0 by 0.6 s; exit slides it down, and the popup is still present at 0.3 s but gone by
		// 0.5 s.
		using (Play play = new Play()) {
			play.run("tap settings");
			Transform window = Play.find("popups/popup_settings(Clone)/window").transform;
			Assert.Equal(-20f, window.position.y, 1);
			play.wait(0.05f);
			Assert.InRange(window.position.y, -19.9f, -1f);
			play.wait(0.55f);
			Assert.Equal(0f, window.position.y, 2);
			play.run("tap popup_settings(Clone)/window/exit");
			play.wait(0.3f);
			Assert.True(Play.shown("popups/popup_settings(Clone)"));
			Assert.True(window.position.y < -1f);
			play.wait(0.2f);
			Assert.False(Play.shown("popups/popup_settings(Clone)"));
		}
	}

	[Fact]
	public void eachRoomPlaysItsMusicAndTheSoundManagerFadesLoadsLoopsAndMutes() {
		// The base scene opens in room 0 with song_park; goTo(1) to goTo(4) step right through the
		// rooms, and each room switches the looped music.
		using (Play play = new Play()) {
			SoundManager sound = SoundManager.GetInstance();
			Assert.Equal("song_park", sound.musicsAudioSource.clip.name);
			Assert.True(sound.musicsAudioSource.isPlaying && sound.musicsAudioSource.loop);
			string[] songs = { "song_submarine", "song_neutro_2", "song_neutro_3", "song_neutro_4" };
			for (int room = 1; room <= 4; room++) {
				play.goTo(room);
				Assert.Equal(songs[room - 1], sound.musicsAudioSource.clip.name);
			}
			// PlayMusic fades the old song out first: at 0.4 s song_neutro_4 is still the clip, at
			// lower volume, and by 0.9 s the new song plays at full volume.
			sound.PlayMusic(Resources.Load<AudioClip>("audios/song_shower"));
			play.wait(0.4f);
			Assert.Equal("song_neutro_4", sound.musicsAudioSource.clip.name);
			Assert.True(sound.musicsAudioSource.volume < 1f);
			play.wait(0.5f);
			Assert.Equal("song_shower", sound.musicsAudioSource.clip.name);
			Assert.Equal(1f, sound.musicsAudioSource.volume);
			bool loaded = false;
			// The load finishes on a later frame and reports success through the callback, after
			// which song_level_up is playing.
			sound.PlayMusicAsync("audios/song_level_up", 1, false, false, 0, ok => loaded = ok);
			play.wait(0.2f);
			Assert.True(loaded);
			Assert.Equal("song_level_up", sound.musicsAudioSource.clip.name);
			Assert.True(sound.musicsAudioSource.isPlaying);
			AudioClip pop = Resources.Load<AudioClip>("audios/fx_pop");
			sound.PlaySound(pop, 0.5f);
			Assert.Contains(pop, sound.soundsAudioSource.playingOneShots);
			sound.PlaySoundLoop(Resources.Load<AudioClip>("audios/fx_bubbles"));
			Assert.True(sound.soundsLoopsAudioSource.isPlaying && sound.soundsLoopsAudioSource.loop);
			sound.StopSoundLoop();
			Assert.False(sound.soundsLoopsAudioSource.isPlaying);
			// mute and unmute act on all three sources together.
			AudioSource[] sources = { sound.musicsAudioSource, sound.soundsAudioSource, sound.soundsLoopsAudioSource };
			sound.mute();
			Assert.All(sources, source => Assert.True(source.mute));
			sound.unmute();
			Assert.All(sources, source => Assert.False(source.mute));
			int done = 0;
			// The callback has not run after one Engine.Step but has run by 0.2 s later, once for
			// the three paths together rather than once per path.
			sound.onlyLoadInCacheAudios(new[] { "audios/fx_pop", "audios/fx_buy", "audios/fx_drop" }, ok => done++);
			Engine.Step();
			Assert.Equal(0, done);
			play.wait(0.2f);
			Assert.Equal(1, done);
		}
	}

	[Fact]
	public void thePausePopupCallsBackAndAnimatesOutBeforeResumeAndExit() {
		// The popup slides in from above: at 0.1 s the window is still above where it rests, and
		// at 0.6 s it is at 0.
		using (Play play = miniGame()) {
			List<string> calls = new List<string>();
			PopupGamePause popup = pausePopup(calls);
			play.wait(0.1f);
			Assert.True(popup.window.position.y > 1f);
			play.wait(0.5f);
			Assert.Equal(0f, popup.window.position.y, 2);
			// Settings and restart call back at once, but resume waits for the slide-out: its tag
			// is missing at 0.3 s, with the popup still up, and present by 0.5 s, once the popup
			// is gone.
			popup.onPressSettings();
			popup.onPressRestart();
			popup.onPressResume();
			Assert.Equal(new[] { "settings", "restart" }, calls);
			play.wait(0.3f);
			Assert.True(Play.shown("pause") && popup.window.position.y > 1f);
			play.wait(0.2f);
			Assert.Equal(new[] { "settings", "restart", "resume" }, calls);
			Assert.False(Play.shown("pause"));
			// A second pause popup, found by name because the first is gone; its exit also waits
			// for the slide-out, so calls still holds 3 tags right after the press and the fourth
			// is exit.
			pausePopup(calls);
			play.wait(0.6f);
			Play.find("pause").GetComponent<PopupGamePause>().onPressExit();
			Assert.Equal(3, calls.Count);
			play.wait(0.5f);
			Assert.Equal("exit", calls[3]);
			Assert.False(Play.shown("pause"));
		}
	}

	[Fact]
	public void theFinishPopupShowsTheScoresOrTheNewRecordAndCallsBack() {
		using (Play play = miniGame()) {
			List<string> calls = new List<string>();
			PopupGameFinish popup = finishPopup(calls);
			// The third argument says whether the score is a new record; false shows the best
			// score behind its fixed prefix and leaves the record badge hidden.
			popup.setPuntuation("120", "300", false);
			play.wait(0.1f);
			Assert.Contains(popup.soundInitWindow, SoundManager.GetInstance().soundsAudioSource.playingOneShots);
			Assert.Equal("120", Play.text("finish/window/score"));
			Assert.Equal("Mejor puntuacion: 300", Play.text("finish/window/best"));
			Assert.False(Play.shown("finish/window/record"));
			play.wait(0.5f);
			// Unlike the pause popup, exit calls back at once here; only resume waits for the
			// popup to animate out.
			popup.onPressRestart();
			popup.onPressExit();
			popup.onPressResume();
			Assert.Equal(new[] { "restart", "exit" }, calls);
			play.wait(0.5f);
			Assert.Equal(new[] { "restart", "exit", "resume" }, calls);
			Assert.False(Play.shown("finish"));
			// A new record shows the badge and hides the best-score label instead.
			finishPopup(calls).setPuntuation("500", "300", true);
			play.wait(0.1f);
			Assert.Equal("500", Play.text("finish/window/score"));
			Assert.True(Play.shown("finish/window/record"));
			Assert.False(Play.shown("finish/window/best"));
		}
	}

	[Fact]
	public void theLevelListsStoreTheChoiceFireItsCallbackAndExitClearsIt() {
		using (Play play = miniGame()) {
			List<string> calls = new List<string>();
			// The popup writes the chosen game and level into this shared in-game data.
			InGameDataVO data = UserProxy.GetInstance().inGameDataVO;
			levelsPopup(calls);
			play.wait(0.1f);
			Assert.Equal(3, Play.find("levels/window/scroll/grid").transform.childCount);
			// Two taps on next and one on play store memory level 3, one higher per next from
			// level 1, and fire the memory callback.
			play.run("tap levels/window/next", "tap levels/window/next", "tap levels/window/play");
			Assert.Equal(3, data.levelGameSelected);
			Assert.Equal("kUserGameMemory", data.keyGameSelected);
			// Tapping an item in the grid stores its level directly, here 2, and fires the memory
			// callback again.
			play.run("tap levels/window/scroll/grid/item(Clone)#2");
			Assert.Equal(2, data.levelGameSelected);
			// Switching to the puzzle category and tapping next once gives puzzle level 2 with the
			// puzzle key.
			play.run("tap levels/window/puzzle", "tap levels/window/next", "tap levels/window/play");
			Assert.Equal(2, data.levelGameSelected);
			Assert.Equal("kUserGamePuzzle", data.keyGameSelected);
			// Close fires exit at once and clears the choice to level 0 and a null key; the popup
			// itself is gone by 0.6 s.
			play.run("tap levels/close");
			Assert.Equal(new[] { "memory", "memory", "puzzle", "exit" }, calls);
			Assert.Equal(0, data.levelGameSelected);
			Assert.Null(data.keyGameSelected);
			play.wait(0.6f);
			Assert.False(Play.shown("levels"));

			calls.Clear();
			// With PopupListGames, memory and puzzle call back at once and exit waits for the
			// slide-out; the memory press after exit never calls back.
			PopupListGames games = make("games", ui).AddComponent<PopupListGames>();
			games.background = sprite("background", games.transform);
			games.btnMemory = make("memory", games.transform).transform;
			games.btnPuzzle = make("puzzle", games.transform).transform;
			games.btnClose = sprite("close", games.transform).transform;
			games.callbackOnMemory += () => calls.Add("memory");
			games.callbackOnPuzzle += () => calls.Add("puzzle");
			games.callbackOnExit += () => calls.Add("exit");
			play.wait(1f);
			games.onPressMemory();
			games.onPressPuzzle();
			games.onPressExit();
			games.onPressMemory();
			Assert.Equal(new[] { "memory", "puzzle" }, calls);
			play.wait(1f);
			Assert.Equal(new[] { "memory", "puzzle", "exit" }, calls);
			Assert.False(Play.shown("games"));
		}
	}

	[Fact]
	public void theMemoryHomeStoresTheLevelAndOpensItsSceneOrGoesBackHome() {
		// Starts on the games-home scene, where memoryHome builds the home screen on its ui_root.
		using (Play play = new Play(scene: CommonConstants.SECTION_HOME_GAMES)) {
			GameMemoryHomeController home = memoryHome();
			play.wait(0.6f);
			home.onPressSettings();
			Assert.True(Play.shown("memory_home/popups/popup_settings(Clone)/window/exit"));
			// Level 2 is stored at once, but the scene changes between 0.3 s and 0.6 s, to the
			// memory scene named for level 1.
			home.onPressLevel2();
			Assert.Equal(2, UserProxy.GetInstance().inGameDataVO.levelGameSelected);
			play.wait(0.3f);
			Assert.Equal(CommonConstants.SECTION_HOME_GAMES, Application.loadedLevel);
			play.wait(0.3f);
			Assert.Equal(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1, Application.loadedLevel);
			// Built again on the memory scene's ui_root, because ui is resolved at call time; back
			// then returns to the pet's base scene.
			memoryHome();
			play.wait(0.6f);
			Play.find("memory_home").GetComponent<GameMemoryHomeController>().onPressBack();
			play.wait(0.6f);
			Assert.Equal(CommonConstants.SECTION_BASE, Application.loadedLevel);
		}
	}

	[Fact]
	public void aToggleGroupShowsOneItemAtATimeAndPressingTheShownOneClosesIt() {
		using (Play play = miniGame()) {
			LyteToggleGroup group = make("group", ui).AddComponent<LyteToggleGroup>();
			group.lis = new List<LyteToggle>();
			LyteToggle first = lyteToggle("first", group), second = lyteToggle("second", group);
			play.wait(0.1f);
			Assert.False(Play.shown("group/first/content") || Play.shown("group/second/content"));
			// A tap shows the toggle's content and selected marker; tapping another hides the
			// first one's content and shows its normal marker; tapping the shown one again closes
			// it.
			play.run("tap group/first");
			Assert.True(Play.shown("group/first/content") && Play.shown("group/first/selected"));
			play.run("tap group/second");
			Assert.False(Play.shown("group/first/content") || first.isSelected);
			Assert.True(Play.shown("group/first/normal") && Play.shown("group/second/content"));
			play.run("tap group/second");
			Assert.False(Play.shown("group/second/content") || second.isSelected);
		}
		// The same rule in the game's own music room, where musics and dances are toggles of one
		// group.
		using (Play play = new Play()) {
			play.goTo(1);
			play.run("tap musics");
			Assert.True(Play.shown("musics/content/list/grid/item_101"));
			play.run("tap dances");
			Assert.False(Play.shown("musics/content"));
			Assert.True(Play.shown("dances/content/list/grid/item_201"));
			play.run("tap dances");
			Assert.False(Play.shown("dances/content"));
		}
	}

	[Fact]
	public void thePetHomeShowsTheFrameTimeAndRate() {
		using (Play play = new Play()) {
			// 1000 / 60 = 16.67 ms, shown to one decimal, so the label reports frames of one
			// sixtieth of a second.
			Assert.Contains("16.7 ms (60 fps)", Engine.GuiLabels);
		}
	}
}
