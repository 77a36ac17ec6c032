// The scenes and prefabs of the game, made in code as the Unity editor would have saved them:
// objects, components and the fields the scripts read, wired as the editor's inspector would.
// Art is blank placeholders; sounds are the placeholder files under src/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Every object is built from code through make. register ties scene indexes to the scene builders
/// and prefab paths to the prefab builders, and the prefab paths are the same ones prefab() passes
/// to Resources.Load.
/// </summary>
public static class GameHost {

	/// <summary>
	/// register makes one prefab for each name here, at "Prefabs/bips/NAME".
	/// </summary>
	public static readonly string[] bipAnimations = {
		CommonConstants.kAnimationIdleGood, CommonConstants.kAnimationIdleBad, CommonConstants.kAnimationIdleVeryBad,
		CommonConstants.kAnimationShowerBad, CommonConstants.kAnimationHungryBad, CommonConstants.kAnimationSleepBad,
		CommonConstants.kAnimationGenericNegative, CommonConstants.kAnimationGenericNegativeExtended,
		CommonConstants.kAnimationShowerBadNegative, CommonConstants.kAnimationDance1, CommonConstants.kAnimationDance2,
		CommonConstants.kAnimationDance8, CommonConstants.kAnimationSitDown, CommonConstants.kAnimationSitUp,
		CommonConstants.kAnimationSitDownIdle, CommonConstants.kAnimationSitDownPlay, CommonConstants.kAnimationSeeFood,
		CommonConstants.kAnimationEatNormal, CommonConstants.kAnimationEatSpecial, CommonConstants.kAnimationGotoBed,
		CommonConstants.kAnimationOutBed, CommonConstants.kAnimationSleeping, CommonConstants.kAnimationShower,
		CommonConstants.kAnimationLaught
	};

	/// <summary>
	/// Sets the save folder, registers scenes and prefabs and loads scene 0. awayMinutes moves the
	/// saved pet's last update back, as time spent away from the game would.
	/// </summary>
	public static void start(string saves, double awayMinutes = 0, int scene = 0) {
		// CreateDirectory does nothing when the folder already exists, so a second start reuses
		// the saves.
		Directory.CreateDirectory(saves);
		// The save folder is set first, ahead of the save read below and the scene load.
		Engine.PersistentDataPath = saves;
		if (awayMinutes > 0) {
			// With no saved pet, a new CharacterVO is saved with only its last update moved back.
			CharacterVO pet = PlayerPrefsSerializer.Load<CharacterVO>("characterVO") ?? new CharacterVO();
			// MinValue means the pet was never updated, so now is used. Otherwise the saved time
			// is moved back: a last update 2 hours ago with awayMinutes 30 becomes 2.5 hours ago.
			DateTime last = pet.dateUpdate == DateTime.MinValue ? DateTime.Now : pet.dateUpdate;
			pet.dateUpdate = last.AddMinutes(-awayMinutes);
			PlayerPrefsSerializer.Save<CharacterVO>("characterVO", pet);
		}
		// register runs before LoadScene, so the builder for the scene being loaded is already in
		// place.
		register();
		Engine.LoadScene(scene);
	}

	/// <summary>Ends the run: the last frame's saves are written and every object is destroyed.</summary>
	public static void stop() {
		// One frame runs before Reset, so that frame's work happens before the objects are
		// destroyed.
		Engine.Step();
		Engine.Reset();
	}

	public static void register() {
		Engine.RegisterScene(CommonConstants.SECTION_INIT_LOGOS, buildLogos);
		Engine.RegisterScene(CommonConstants.SECTION_PRELOAD, buildPreload);
		Engine.RegisterScene(CommonConstants.SECTION_BASE, buildPetHome);
		Engine.RegisterScene(CommonConstants.SECTION_HOME_GAMES, buildGamesHome);
		// The loop covers every index from memory level 1 through puzzle level 3, and each one
		// gets the same builder, buildMiniGame.
		for (int level = CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1; level <= CommonConstants.SECTION_GAME_PUZZLE_PLAY_LEVEL_3; level++) {
			// The loop variable is shared across iterations, so the lambdas capture this copy.
			// Capturing level itself would give every scene the value left after the loop ends.
			int index = level;
			Engine.RegisterScene(index, () => buildMiniGame(index));
		}
		foreach (string name in bipAnimations) {
			// Each lambda captures its own copy of the animation name.
			string animation = name;
			Engine.RegisterPrefab("Prefabs/bips/" + animation, () => buildBipAnim(animation));
		}
		Engine.RegisterPrefab("Prefabs/popup_shop", buildPopupShop);
		Engine.RegisterPrefab("Prefabs/popup_upload_level", buildPopupUploadLevel);
		Engine.RegisterPrefab("Prefabs/popup_settings", buildPopupSettings);
		Engine.RegisterPrefab("Prefabs/circle_loader", buildCircleLoader);
		Engine.RegisterPrefab("Prefabs/shop_item", buildShopItem);
		Engine.RegisterPrefab("Prefabs/scroll_item", buildScrollItem);
		Engine.RegisterPrefab("Prefabs/item_unblock", buildItemUnblock);
		Engine.RegisterPrefab("Prefabs/explosion", buildExplosion);
	}

	// ---------------------------------------------------------------- building blocks

	public static GameObject make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			// The parent is set before localPosition, so x and y are relative to the parent. With
			// no parent they are world coordinates.
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		// Active state is set last. An object made inactive stays in the hierarchy, but find and
		// show pass over it and its children.
		go.SetActive(active);
		return go;
	}

	/// <summary>A blank picture standing in for the missing art, sized in pixels (100 a unit).</summary>
	static Sprite art(string name, int width = 100, int height = 100) {
		// The pivot is the centre, at 100 pixels per unit. A 1080 by 1920 room is 10.8 by 19.2
		// units, which is the full height of the camera's orthographic view (size 9.6, so 19.2
		// units tall).
		Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
		sprite.name = name;
		return sprite;
	}

	public static Sprite[] arts(string name, int count) {
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			// Numbering starts at 1: arts("note", 3) gives note_1, note_2 and note_3.
			sprites[i] = art(name + "_" + (i + 1));
		}
		return sprites;
	}

	static AudioClip sound(string path) {
		return Resources.Load<AudioClip>(path);
	}

	static GameObject prefab(string path) {
		return Resources.Load<GameObject>(path);
	}

	static SpriteRenderer spriteRenderer(string name, Transform parent, Sprite sprite = null, bool active = true) {
		SpriteRenderer renderer = make(name, parent, 0, 0, active).AddComponent<SpriteRenderer>();
		// Without a sprite, the renderer gets a blank picture named after the object, so show
		// lists it as "sprite NAME".
		renderer.sprite = sprite != null ? sprite : art(name);
		return renderer;
	}

	public static UI2DSprite uiSprite(string name, Transform parent, float x = 0, float y = 0, bool active = true) {
		UI2DSprite sprite = make(name, parent, x, y, active).AddComponent<UI2DSprite>();
		sprite.sprite2D = art(name);
		return sprite;
	}

	static UILabel label(string name, Transform parent, string text = "") {
		UILabel label = make(name, parent).AddComponent<UILabel>();
		// The label text defaults to empty, so show prints it as "".
		label.text = text;
		return label;
	}

	/// <summary>A sprite with a button whose click calls target's method, as set in the inspector.</summary>
	public static UIButton button(string name, Transform parent, MonoBehaviour target, string method, bool active = true) {
		UI2DSprite sprite = uiSprite(name, parent, 0, 0, active);
		UIButton button = sprite.gameObject.AddComponent<UIButton>();
		// A null target adds no click delegate. items() uses that to add its own delegate after it
		// has made the toggle the click calls.
		if (target != null) {
			// The delegate names the method as a string, resolved on target when the button is
			// clicked.
			button.onClick.Add(new EventDelegate(target, method));
		}
		return button;
	}

	public static UIButton toggleButton(string name, Transform parent, MonoBehaviour target, string method) {
		// GameHost is written out because the local variable named button hides the method of the
		// same name.
		UIButton button = GameHost.button(name, parent, target, method);
		UIToggle toggle = button.gameObject.AddComponent<UIToggle>();
		// Every toggleButton goes into group 1. In NGUI, toggles sharing a nonzero group behave as
		// one radio set, so only one category can be on at a time.
		toggle.group = 1;
		return button;
	}

	static ParticleSystem particles(string name, Transform parent, bool active = true) {
		return make(name, parent, 0, 0, active).AddComponent<ParticleSystem>();
	}

	static Camera camera() {
		GameObject go = make("main_camera");
		// The MainCamera tag lets Camera.main find this camera.
		go.tag = "MainCamera";
		// At z -10 the camera sits in front of objects placed at z 0 by make.
		go.transform.position = new Vector3(0, 0, -10);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		// An orthographic size of 9.6 shows 19.2 units from top to bottom, which is 1920 pixels of
		// art at 100 a unit.
		camera.orthographicSize = 9.6f;
		return camera;
	}

	static Transform uiRoot() {
		GameObject root = make("ui_root");
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		return root.transform;
	}

	/// <summary>The fade panel every section shows between scenes.</summary>
	static Transform transition(Transform parent) {
		GameObject go = make("transition", parent);
		go.AddComponent<UIPanel>();
		// The controller's background is a child sprite of this panel. The returned transform
		// becomes the section's transitionPreloader.
		TransitionPreloaderCircleController controller = go.AddComponent<TransitionPreloaderCircleController>();
		controller.background = uiSprite("background", go.transform);
		return go.transform;
	}

	public static void section(SceneSectionBase section, Transform ui) {
		// Each section gets a popups container and the fade panel, both placed under the UI root
		// it is given.
		section.contentPopups = make("popups", ui).transform;
		section.transitionPreloader = transition(ui);
	}

	// ---------------------------------------------------------------- scenes

	static void buildLogos() {
		camera();
		GameObject logos = make("logos");
		spriteRenderer("logo", logos.transform);
		// The controller gets the logos object's own transform.
		logos.AddComponent<LogosInitController>().logosTransform = logos.transform;
	}

	static void buildPreload() {
		camera();
		GameObject preload = make("preload");
		PreloadController controller = preload.AddComponent<PreloadController>();
		// goDestroy points at the preload object itself.
		controller.goDestroy = preload;
		controller.logosTransform = make("logos", preload.transform).transform;
		// Exactly three circle renderers are made, one for each slot of the array.
		controller.arrayCirclesSpriteRenders = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) {
			controller.arrayCirclesSpriteRenders[i] = spriteRenderer("circle_" + (i + 1), preload.transform);
		}
		// The text uses UnityEngine.UI.Text, not an NGUI UILabel.
		controller.tempText = make("text", preload.transform).AddComponent<UnityEngine.UI.Text>();
	}

	static void buildMiniGame(int index) {
		camera();
		// Indexes up to memory level 3 are memory games, and the rest of the registered range is
		// puzzle games.
		string game = index <= CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_3 ? "memory" : "puzzle";
		// The level counts up from memory level 1 and wraps every three, so an index 4 above
		// memory level 1 gives 4 % 3 + 1 = level 2.
		int level = (index - CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1) % 3 + 1;
		Transform ui = uiRoot();
		label("minigame", ui, game + " level " + level + " (scene " + index + "): the mini-game's code is not part of this project");
	}

	static void buildGamesHome() {
		camera();
		Transform ui = uiRoot();
		GameObject go = make("games_home", ui);
		HomeGamesSection home = go.AddComponent<HomeGamesSection>();
		home.headerUserModuleController = header(ui);
		home.background = uiSprite("background", go.transform);
		home.window = make("window", go.transform).transform;
		// The list template is the registered scroll_item prefab's ScrollItemSimple.
		home.templateItemSimple = prefab("Prefabs/scroll_item").GetComponent<ScrollItemSimple>();
		home.arraySpritesLevelsMemory = new List<Sprite>(arts("memory_level", 3));
		home.arraySpritesLevelsPuzzle = new List<Sprite>(arts("puzzle_level", 3));
		// The out arguments fill the section's scrollView and grid fields directly.
		scroll(go.transform, out home.scrollView, out home.grid);
		home.buttonPrev = button("prev", home.window, home, "prevItem");
		home.buttonNext = button("next", home.window, home, "nextItem");
		home.buttonCategory1 = toggleButton("memory", home.window, home, "onPressCategory1");
		home.buttonCategory2 = toggleButton("puzzle", home.window, home, "onPressCategory2");
		// buttonPlay and buttonClose are stored as the UI2DSprite on each button's object, not as
		// the UIButton.
		home.buttonPlay = button("play", home.window, home, "onPressPlay").GetComponent<UI2DSprite>();
		home.buttonClose = button("close", go.transform, home, "onPressExit").GetComponent<UI2DSprite>();
		section(home, ui);
	}

	static HeaderUserModuleController header(Transform parent) {
		GameObject go = make("user", parent);
		// The module holds two labels, level and coins, which start empty.
		HeaderUserModuleController user = go.AddComponent<HeaderUserModuleController>();
		user.labelLevel = label("level", go.transform);
		user.labelCoins = label("coins", go.transform);
		return user;
	}

	public static void scroll(Transform parent, out UIScrollView scrollView, out UIGrid grid) {
		GameObject view = make("scroll", parent);
		view.AddComponent<UIPanel>();
		scrollView = view.AddComponent<UIScrollView>();
		GameObject gridGO = make("grid", view.transform);
		grid = gridGO.AddComponent<UIGrid>();
		// Grid cells are 300 wide, and UICenterOnChild sits on the grid beside it.
		grid.cellWidth = 300;
		gridGO.AddComponent<UICenterOnChild>();
	}

	// The pet's home: five rooms, the pet, the header and each room's bar of items.
	static void buildPetHome() {
		Camera main = camera();
		// The frame-rate display sits on the camera object.
		main.gameObject.AddComponent<FPSDisplay>();
		Transform ui = uiRoot();
		TempController controller = make("controller").AddComponent<TempController>();

		// The pet starts 2 units below the centre. The next two lines link the pet and the
		// controller both ways.
		BipDynamicController bip = make("bip", null, 0, -2).AddComponent<BipDynamicController>();
		bip.baseController = controller;
		controller.bipController = bip;

		// Header: user module, need meters, camera, shop, games and settings buttons.
		GameObject headerGO = make("header", ui);
		HeaderController header = headerGO.AddComponent<HeaderController>();
		ScreenCapture capture = headerGO.AddComponent<ScreenCapture>();
		// The capture component starts with a 4 by 4 texture as its image.
		capture.MyImage = new Texture2D(4, 4);
		header.baseController = controller;
		header.photoAudio = sound("audios/fx_photo");
		controller.headerController = header;
		// GameHost is written out because the local variable named header hides the header method.
		controller.headerUserModuleController = GameHost.header(headerGO.transform);
		controller.buttonsPercentageController = meters(headerGO.transform);
		// The controller and the header share one meters instance.
		header.buttonsPercentageController = controller.buttonsPercentageController;
		button("camera", headerGO.transform, header, "pressCamera");
		// The shop, games, settings, left and right buttons sit directly under the UI root, not
		// under the header.
		controller.buttonShopGO = button("shop", ui, controller, "onPressButtonShop").gameObject;
		// The tutorial hand on the shop button starts hidden.
		controller.buttonShopHandTutorialGO = uiSprite("shop_hand", ui, 0, 0, false).gameObject;
		controller.buttonGameGO = button("games", ui, controller, "onPressButtonGames").gameObject;
		button("settings", ui, controller, "launchSettings");
		controller.buttonLeftTransform = button("left", ui, controller, "prevSection").transform;
		controller.buttonRightTransform = button("right", ui, controller, "nextSection").transform;

		controller.audioChangeRoom = sound("audios/fx_change_room");
		// Both fields get the transform of the object loaded from the registered prefab path.
		controller.circleLoaderTransform = prefab("Prefabs/circle_loader").transform;
		controller.popupSettings = prefab("Prefabs/popup_settings").transform;

		// Rooms in the order the code expects: happy, music, hungry, shower, sleep.
		Transform rooms = make("rooms").transform;
		controller.arrayRooms = new List<RoomBase>();
		// Each room call appends to arrayRooms, so the indexes are happy 0, music 1, hungry 2,
		// shower 3 and sleep 4. meters() lists the room names in the same order.
		RoomHappyController happy = room<RoomHappyController>(CommonConstants.kRoomNameHappy, rooms, controller, ui, CommonConstants.kAudioSRCPark);
		items(happy, "toys", false);

		RoomMusicController music = room<RoomMusicController>(CommonConstants.kRoomNameMusic, rooms, controller, ui, CommonConstants.kAudioSRCSubmarine);
		music.light1 = spriteRenderer("light1", music.transform).transform;
		music.light2 = spriteRenderer("light2", music.transform).transform;
		GameObject notesGO = make("notes", music.transform);
		MusicNotesController notes = notesGO.AddComponent<MusicNotesController>();
		notes.contentTemplates = make("templates", notesGO.transform, 0, 0, false).transform;
		notes.particleSystem = particles("particles", notesGO.transform);
		notes.arrayBigSprites = arts("note", 3);
		// The normal and small note arrays are empty, and only the three big note sprites are
		// filled.
		notes.arrayNormalSprites = new Sprite[0];
		notes.arraySmallSprites = new Sprite[0];
		music.musicNotesController = notes;
		// A room's tabs join its bar in call order, so music shows musics before dances.
		items(music, "musics", false);
		items(music, "dances", false);

		RoomHungryController hungry = room<RoomHungryController>(CommonConstants.kRoomNameHungry, rooms, controller, ui, CommonConstants.kAudioSRCNeutre2);
		items(hungry, "specials", false);
		items(hungry, "foods", false);

		RoomShowerController shower = room<RoomShowerController>(CommonConstants.kRoomNameShower, rooms, controller, ui, CommonConstants.kAudioSRCNeutre3);
		// Only the shower room's tab is flagged as the shower tutorial tab.
		items(shower, "showers", true);

		RoomSleepController sleep = room<RoomSleepController>(CommonConstants.kRoomNameSleep, rooms, controller, ui, CommonConstants.kAudioSRCNeutre4);
		sleep.light = spriteRenderer("light", sleep.transform).transform;
		// The black overlay starts hidden.
		sleep.black = spriteRenderer("black", sleep.transform, null, false);
		// The battery starts hidden at (3, 6) in the sleep room, with its power sprite as a child.
		sleep.pilaGO = make("battery", sleep.transform, 3, 6, false);
		sleep.pilaPower = uiSprite("power", sleep.pilaGO.transform);
		GameObject zzzsGO = make("zzzs", sleep.transform);
		ZZZsController zzzs = zzzsGO.AddComponent<ZZZsController>();
		zzzs.contentTemplates = make("templates", zzzsGO.transform, 0, 0, false).transform;
		zzzs.particleBubble = particles("bubbles", zzzsGO.transform);
		zzzs.arrayBigSprites = arts("z", 3);
		zzzs.touchZSound = sound("audios/fx_pop");
		// The explosion template is the registered explosion prefab's transform.
		zzzs.templateExplosion = prefab("Prefabs/explosion").transform;
		sleep.zzzsController = zzzs;
		sleep.btnTemp = make("button_temp", sleep.transform).AddComponent<ButtonControllerEasyTouch>();

		// The touch-blocking panel starts hidden, while the tutorial panel starts visible with its
		// hand sprite.
		controller.blockTouchesPanel = make("block_touches", ui, 0, 0, false);
		controller.panelTutorial = make("tutorial", ui);
		spriteRenderer("hand", controller.panelTutorial.transform);
		// The section wiring comes last, so the popups container and the fade panel are the last
		// children added under the UI root.
		section(controller, ui);
	}

	/// <summary>
	/// This is the shared setup for every room type. T picks the room controller class, and
	/// background is the resource path of the room's background sound.
	/// </summary>
	static T room<T>(string name, Transform rooms, TempController controller, Transform ui, string background) where T : RoomBase {
		// Rooms and their item bars wait inactive until TempController.gotoRoom shows one.
		GameObject go = make(name, rooms, 0, 0, false);
		// Room art is 1080 by 1920 pixels, which fills the camera's view at 100 pixels a unit.
		go.AddComponent<SpriteRenderer>().sprite = art("room_" + name, 1080, 1920);
		T room = go.AddComponent<T>();
		room.baseController = controller;
		room.icoSectionSprite = spriteRenderer("ico_" + name, go.transform);
		room.audioBaseBackground = sound(background);
		room.audioDropItem = sound("audios/fx_drop");
		// The item bar goes under the UI root, not the room, at y -800 and inactive. Its lis list
		// starts empty and items() fills it.
		GameObject groupGO = make("items_" + name, ui, 0, -800, false);
		room.objectsButtonsGroup = groupGO.AddComponent<RoomItemToggleGroup>();
		room.objectsButtonsGroup.baseController = controller;
		room.objectsButtonsGroup.lis = new List<RoomItemToggle>();
		controller.arrayRooms.Add(room);
		return room;
	}

	/// <summary>One tab of a room's item bar, with its own list of owned items.</summary>
	static void items(RoomBase room, string name, bool isTutorialShower) {
		RoomItemToggleGroup group = room.objectsButtonsGroup;
		UIButton tab = button(name, group.transform, null, null);
		// The toggle is added after the button exists, and its onPress is then added as the
		// button's only click delegate.
		RoomItemToggle toggle = tab.gameObject.AddComponent<RoomItemToggle>();
		tab.onClick.Add(new EventDelegate(toggle, "onPress"));
		toggle.group = group;
		toggle.isTutorialShower = isTutorialShower;
		toggle.buttonSelected = uiSprite("selected", tab.transform).gameObject;
		toggle.buttonNormal = uiSprite("normal", tab.transform).gameObject;
		// The normal-state sprite carries its own UIButton, separate from the tab's button.
		toggle.buttonNormalButton = toggle.buttonNormal.AddComponent<UIButton>();
		// Each tab's content sits 200 units above the tab, with its own items list inside.
		toggle.contentToShow = make("content", tab.transform, 0, 200);
		toggle.contentItemsController = itemsBar(toggle.contentToShow.transform);
		toggle.particleExplosion = particles("explosion", tab.transform);
		toggle.particleExplosionV2 = make("explosion_v2", tab.transform, 0, 0, false);
		// The second explosion is a 0.5 second clip with no end event, and it starts hidden.
		animator(toggle.particleExplosionV2, 0.5f, null);
		toggle.handSprite = uiSprite("hand", tab.transform, 0, 0, false);
		// Tabs are added to the group's list in call order, so hungry's specials tab comes before
		// foods.
		group.lis.Add(toggle);
	}

	static ContentItemsController itemsBar(Transform parent) {
		GameObject go = make("list", parent);
		go.AddComponent<UIWidget>();
		ContentItemsController list = go.AddComponent<ContentItemsController>();
		// Every items bar uses the scroll_item prefab as its template. Its grid cells are 200
		// wide, narrower than the 300 of scroll().
		list.templateItem = prefab("Prefabs/scroll_item").GetComponent<ScrollItemSimple>();
		list.grid = make("grid", go.transform).AddComponent<UIGrid>();
		list.grid.cellWidth = 200;
		return list;
	}

	static ButtonsPercentageController meters(Transform parent) {
		GameObject go = make("meters", parent);
		ButtonsPercentageController meters = go.AddComponent<ButtonsPercentageController>();
		string[] rooms = { CommonConstants.kRoomNameHappy, CommonConstants.kRoomNameMusic, CommonConstants.kRoomNameHungry, CommonConstants.kRoomNameShower, CommonConstants.kRoomNameSleep };
		meters.arrayBars = new UI2DSprite[rooms.Length];
		meters.arraySectionsSelected = new GameObject[rooms.Length];
		for (int i = 0; i < rooms.Length; i++) {
			// The bars are spaced 150 units apart on x, in the same order as the rooms: happy at
			// 0, music at 150, and so on to sleep at 600.
			meters.arrayBars[i] = uiSprite("meter_" + rooms[i], go.transform, i * 150, 0);
			// Each bar has a hidden on_show child that marks its section as selected.
			meters.arraySectionsSelected[i] = make("on_show", meters.arrayBars[i].transform, 0, 0, false);
		}
		// The shower hint sits 100 units below the meters and starts hidden.
		meters.tutorialShowerBadGO = uiSprite("hint_shower", go.transform, 0, -100, false).gameObject;
		return meters;
	}

	static Animator animator(GameObject go, float length, string endEvent) {
		Animator animator = go.AddComponent<Animator>();
		animator.clipLength = length;
		// A null end method means the clip calls nothing when it ends.
		animator.endEventMethod = endEvent;
		return animator;
	}

	// ---------------------------------------------------------------- prefabs

	/// <summary>
	/// A pet animation: the clip sends finishAnim at its end; it holds a sprite for the object in
	/// use (toy, food) and the dirt layer the shower fades.
	/// </summary>
	static GameObject buildBipAnim(string name) {
		GameObject go = make(name);
		BipAnim anim = go.AddComponent<BipAnim>();
		// The animation picture is 400 by 400 pixels, which is 4 by 4 units.
		go.AddComponent<SpriteRenderer>().sprite = art(name, 400, 400);
		// Names containing a lowercase "idle", and the sleeping animation, last 2 seconds. Every
		// other animation lasts 1.5 seconds and calls finishAnim at its end.
		animator(go, name.Contains("idle") || name == CommonConstants.kAnimationSleeping ? 2f : 1.5f, "finishAnim");
		go.AddComponent<AudioSource>();
		anim.objAssociatedTransform = spriteRenderer("object", go.transform).transform;
		anim.dirtSprite = spriteRenderer("dirt", go.transform);
		return go;
	}

	static GameObject buildCircleLoader() {
		GameObject go = make("circle_loader");
		go.AddComponent<UI2DSprite>().sprite2D = art("circle_loader");
		go.AddComponent<CircleLoaderController>();
		return go;
	}

	static GameObject buildExplosion() {
		// The explosion prefab starts inactive, with a 0.5 second clip and no end event.
		GameObject go = make("explosion", null, 0, 0, false);
		go.AddComponent<SpriteRenderer>().sprite = art("explosion");
		animator(go, 0.5f, null);
		return go;
	}

	static GameObject buildScrollItem() {
		GameObject go = make("item");
		ScrollItemSimple item = go.AddComponent<ScrollItemSimple>();
		// The image and the button sit on the item's own object, not on children.
		item.image2DSprite = go.AddComponent<UI2DSprite>();
		item.button = go.AddComponent<UIButton>();
		item.labelTitle = label("title", go.transform);
		return go;
	}

	static GameObject buildShopItem() {
		GameObject go = make("shop_item");
		ShopItemSimple item = go.AddComponent<ShopItemSimple>();
		item.labelTitle = label("title", go.transform);
		item.labelPrice = label("price", go.transform);
		item.image2DSprite = uiSprite("image", go.transform);
		item.contentBubbles = make("bubbles", go.transform).AddComponent<UIWidget>();
		item.contentForce = make("force", go.transform).AddComponent<UIWidget>();
		item.icoTypeForce = uiSprite("type", item.contentForce.transform);
		item.barForce = uiSprite("bar", item.contentForce.transform);
		item.blockedBuy = make("locked", go.transform);
		item.exclamationBubbles = make("no_coins", go.transform);
		item.btnBuy = button("buy", go.transform, item, "onPressBuy");
		// button() puts the UIButton on a UI2DSprite object, so the buy button's sprite is read
		// back from the same object.
		item.btnBuySprite = item.btnBuy.GetComponent<UI2DSprite>();
		item.btnBuyed = make("owned", go.transform);
		// The count label starts at "0" and hidden.
		item.labelCount = label("count", go.transform, "0");
		item.labelCount.gameObject.SetActive(false);
		return go;
	}

	static GameObject buildPopupShop() {
		GameObject go = make("popup_shop");
		PopupShop shop = go.AddComponent<PopupShop>();
		shop.soundBuy = sound("audios/fx_buy");
		shop.background = uiSprite("background", go.transform);
		shop.window = make("window", go.transform).transform;
		shop.templateItemSimple = prefab("Prefabs/shop_item").GetComponent<ShopItemSimple>();
		scroll(shop.window, out shop.scrollView, out shop.grid);
		shop.buttonPrev = button("prev", shop.window, shop, "prevItem");
		shop.buttonNext = button("next", shop.window, shop, "nextItem");
		shop.buttonCategory1 = toggleButton("musics", shop.window, shop, "onPressCategory1");
		shop.buttonCategory2 = toggleButton("dances", shop.window, shop, "onPressCategory2");
		shop.buttonCategory3 = toggleButton("toys", shop.window, shop, "onPressCategory3");
		shop.buttonCategory4 = toggleButton("specials", shop.window, shop, "onPressCategory4");
		shop.buttonCategory5 = toggleButton("foods", shop.window, shop, "onPressCategory5");
		shop.buttonCategory6 = toggleButton("showers", shop.window, shop, "onPressCategory6");
		shop.buttonClose = button("close", go.transform, shop, "onPressExit").GetComponent<UI2DSprite>();
		shop.bubblesParticles = particles("bubbles", go.transform);
		// The seven force sprites are in the order music, happy, hungry, shower, sleep, other,
		// full. This differs from the room order, which puts happy before music.
		shop.arraySpritesTypesForces = new Sprite[] {
			art("force_music"), art("force_happy"), art("force_hungry"), art("force_shower"),
			art("force_sleep"), art("force_other"), art("force_full")
		};
		// The shop's tutorial hand starts hidden.
		shop.buttonHandTutorialGO = uiSprite("hand", go.transform, 0, 0, false).gameObject;
		return go;
	}

	static GameObject buildItemUnblock() {
		GameObject go = make("item_unblock");
		UI2DSprite sprite = go.AddComponent<UI2DSprite>();
		// The unlock item's sprite is 200 wide. Its particles start hidden and its lock object
		// starts visible.
		sprite.width = 200;
		ItemUnblockUploadLevel item = go.AddComponent<ItemUnblockUploadLevel>();
		item.particleGO = make("particles", go.transform, 0, 0, false);
		item.blocker = make("locked", go.transform);
		return go;
	}

	static GameObject buildPopupUploadLevel() {
		GameObject go = make("popup_upload_level");
		PopupUploadLevel popup = go.AddComponent<PopupUploadLevel>();
		popup.labelLevel = label("level", go.transform);
		GameObject confetiGO = make("confeti", go.transform);
		ConfetiController confeti = confetiGO.AddComponent<ConfetiController>();
		// The confetti plays on its own, with three big sprites and empty normal and small sprite
		// arrays.
		confeti.isAutoPlay = true;
		confeti.contentTemplates = make("templates", confetiGO.transform, 0, 0, false).transform;
		confeti.particleSystem = particles("particles", confetiGO.transform);
		confeti.particleSystemTop = particles("particles_top", confetiGO.transform);
		confeti.arrayBigSprites = arts("confeti", 3);
		confeti.arrayNormalSprites = new Sprite[0];
		confeti.arraySmallSprites = new Sprite[0];
		popup.confetiController = confeti;
		popup.contentGrid = make("unlocked", go.transform).transform;
		// The grid template is the registered item_unblock prefab's transform.
		popup.templateItemGrid = prefab("Prefabs/item_unblock").transform;
		popup.soundUnlock = sound("audios/fx_unlock");
		popup.soundBubbles = sound("audios/fx_bubbles");
		// The points bubble starts hidden, with its label, finish point and particles inside it.
		GameObject bubbleGO = make("bubble", go.transform, 0, 0, false);
		FinalBubblePoints bubble = bubbleGO.AddComponent<FinalBubblePoints>();
		bubble.centerBubbleLabel = label("points", bubbleGO.transform);
		bubble.pointFinishBubbles = make("finish", bubbleGO.transform).transform;
		bubble.particlesBubbles = particles("particles", bubbleGO.transform);
		popup.finalBubblePoints = bubble;
		return go;
	}

	static GameObject buildPopupSettings() {
		GameObject go = make("popup_settings");
		PopupTemp popup = go.AddComponent<PopupTemp>();
		popup.background = uiSprite("background", go.transform);
		popup.window = make("window", go.transform).transform;
		// The settings popup has only an exit button, which calls the popup's onPressExit.
		button("exit", popup.window, popup, "onPressExit");
		return go;
	}
}
