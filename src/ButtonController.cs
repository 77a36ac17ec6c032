using UnityEngine;

/// <summary>
/// Base of the game's buttons: raises callbackOnPress when pressed. Subclasses decide what a press
/// is (see ButtonControllerEasyTouch).
/// </summary>
public class ButtonController : MonoBehaviour {

	public delegate void EventHandler(ButtonControllerData data);
	public event EventHandler callbackOnPress;

	protected void launchPress() {
		if (callbackOnPress != null) {
			ButtonControllerData data = new ButtonControllerData ();
			data.button = this;
			callbackOnPress (data);
		}
	}
}
