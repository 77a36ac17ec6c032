using UnityEngine;

/// <summary>
/// Header need meters: one bar a room, in the rooms' order (0 happy, 1 music, 2 hungry, 3 shower,
/// 4 sleep), filled every frame from the shared CharacterVO. setSection marks the room on show, and
/// a hint points a dirty pet to the shower until the shower room has been visited while dirty.
/// </summary>
public class ButtonsPercentageController : MonoBehaviour {

	public const int kSectionHappy = 0;
	public const int kSectionMusic = 1;
	public const int kSectionHungry = 2;
	public const int kSectionShower = 3;
	public const int kSectionSleep = 4;

	// Set by the inspector, in room order
	public UI2DSprite[] arrayBars;
	public GameObject[] arraySectionsSelected;
	public GameObject tutorialShowerBadGO;

	[HideInInspector]
	public int posSection;

	void Update () {
		CharacterVO characterVO = CharacterProxy.GetInstance ().characterVO;

		if (arrayBars != null) {
			for (int i = 0; i < arrayBars.Length; i++) {
				if (arrayBars [i] != null) {
					arrayBars [i].fillAmount = getPercentage (characterVO, i) / 100f;
				}
			}
		}

		// The hint shows while the pet is dirty and the shower room has not been visited yet.
		if (tutorialShowerBadGO != null) {
			bool isShow = !UserProxy.GetInstance ().userVO.isShowTutorialShowerBad && characterVO.showerPercentage <= 12.5f;
			if (tutorialShowerBadGO.activeSelf != isShow) {
				tutorialShowerBadGO.SetActive (isShow);
			}
		}
	}

	float getPercentage(CharacterVO characterVO, int pos){
		switch (pos) {
			case kSectionHappy:		return characterVO.happyPercentage;
			case kSectionMusic:		return characterVO.musicPercentage;
			case kSectionHungry:	return characterVO.hungryPercentage;
			case kSectionShower:	return characterVO.showerPercentage;
			case kSectionSleep:		return characterVO.sleepPercentage;
		}
		return 0f;
	}

	/// <summary>
	/// Only the marker of the room on show is active.
	/// </summary>
	public void setSection(int pos){
		posSection = pos;
		if (arraySectionsSelected == null) {
			return;
		}
		for (int i = 0; i < arraySectionsSelected.Length; i++) {
			if (arraySectionsSelected [i] != null) {
				arraySectionsSelected [i].SetActive (i == pos);
			}
		}
	}

	/// <summary>
	/// Called by the shower room on show. The hint is recorded as seen (and saved) only when it was
	/// due, that is when the pet is dirty.
	/// </summary>
	public void hideTutorialShowerBadSection(){
		if (tutorialShowerBadGO != null) {
			tutorialShowerBadGO.SetActive (false);
		}
		if (CharacterProxy.GetInstance ().characterVO.showerPercentage <= 12.5f) {
			UserProxy.GetInstance ().userVO.isShowTutorialShowerBad = true;
			UserProxy.GetInstance ().saveUserVO ();
		}
	}
}
