/*
 * Memory game menu: each level button stores its level number in the user's in-game data, shows
 * the loader, and loads the play scene when the loader finishes; all three buttons load the same
 * scene.
 */
using UnityEngine;

public class GameMemoryHomeController : SceneSectionBase {
	public TextAsset textFile;
	public Transform popupSettings;
	public Transform temp;

	void Start () {
		this.superStart ();
		// Called only for its side effects; the returned instance is discarded.
		UserProxy.GetInstance ();
	}

	void Update () {
	}

	public void onPressBack() {
		// The loader's success flag is ignored; the scene loads either way.
		this.transitionPreloaderController.showLoader (delegate (bool success) {
			Application.LoadLevel(CommonConstants.SECTION_BASE);
		});
	}

	public void onPressSettings() {
		Transform popup = Instantiate (popupSettings, this.contentPopups.position, this.contentPopups.rotation);
		popup.parent = this.contentPopups;
		// Setting parent after instantiation keeps the world position, and the scale is then set
		// to (1,1,0).
		popup.localScale = new Vector3 (1, 1, 0);
	}

	public void onPressLevel1() {
		UserProxy.GetInstance ().inGameDataVO.levelGameSelected = 1;
		this.transitionPreloaderController.showLoader (delegate (bool success) {
			Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
		});
	}

	public void onPressLevel2() {
		UserProxy.GetInstance ().inGameDataVO.levelGameSelected = 2;
		this.transitionPreloaderController.showLoader (delegate (bool success) {
			Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
		});
	}

	public void onPressLevel3() {
		UserProxy.GetInstance ().inGameDataVO.levelGameSelected = 3;
		this.transitionPreloaderController.showLoader (delegate (bool success) {
			Application.LoadLevel(CommonConstants.SECTION_GAME_MEMORY_PLAY_LEVEL_1);
		});
	}
}
