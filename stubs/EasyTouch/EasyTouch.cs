// Stand-in for EasyTouch (Hedgehog Team): the touch-start event and the picked object, the members this game uses.
// The host raises a touch with EasyTouch.RaiseTouchStart(pickedObject), as EasyTouch does after its raycast.
using System;
using UnityEngine;

/// <summary>What a touch event tells its listeners.</summary>
public class Gesture
{
	/// <summary>The object under the finger, or null.</summary>
	public GameObject pickedObject;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchStartHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;

	/// <summary>Host entry: a finger went down on `pickedObject` (null for empty space).</summary>
	public static void RaiseTouchStart(GameObject pickedObject)
	{
		TouchStartHandler handlers = On_TouchStart;
		if (handlers == null) return;
		handlers(new Gesture { pickedObject = pickedObject });
	}
}
