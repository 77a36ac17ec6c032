using UnityEngine;

/// <summary>
/// Component of the loading circle prefab; TempController only uses it to find and destroy the
/// circle's object.
/// </summary>
public class CircleLoaderController : MonoBehaviour {
}
