/*
 * One toggle of a LyteToggleGroup: show and hide swap the selected and normal button objects,
 * switch its content and set isSelected, while a press defers to the group's selectItem.
 */
using UnityEngine;

public class LyteToggle : MonoBehaviour {
	public GameObject contentToShow;
	public LyteToggleGroup group;
	public GameObject buttonSelected;
	public GameObject buttonNormal;
	[HideInInspector]
	public UIButton button;
	[HideInInspector]
	public bool isSelected;
	// Use this for initialization
	void Start () {
		this.button = this.GetComponent<UIButton> ();
		this.hide ();
	}
	
	void toggle(){
		this.group.selectItem (this);
	}

	public void show () {
		this.isSelected = true;
		this.buttonSelected.SetActive (true);
		this.buttonNormal.SetActive (false);
		this.contentToShow.SetActive (true);
	}

	public void hide () {
		this.isSelected = false;
		this.buttonSelected.SetActive (false);
		this.buttonNormal.SetActive (true);
		this.contentToShow.SetActive (false);
	}

	public void onPress () {
		this.toggle ();
	}

	/// <summary>
	/// Hiding on disable leaves the toggle unselected whenever it becomes active again.
	/// </summary>
	void OnDisable() {
		this.hide ();
	}
}
