/// <summary>
/// What a ButtonController hands to its callbackOnPress listeners: the button pressed.
/// </summary>
public class ButtonControllerData {
	public ButtonController button;
}
