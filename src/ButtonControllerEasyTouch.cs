using UnityEngine;

/// <summary>
/// A ButtonController pressed through EasyTouch: a touch that starts on this object raises
/// callbackOnPress. It listens only while enabled.
/// </summary>
public class ButtonControllerEasyTouch : ButtonController {

	void OnEnable () {
		EasyTouch.On_TouchStart += On_TouchStart;
	}

	void OnDisable () {
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	private void On_TouchStart(Gesture gesture) {
		if (gesture.pickedObject == gameObject) {
			launchPress ();
		}
	}
}
