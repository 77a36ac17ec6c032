using UnityEngine;

/// <summary>
/// Has no behaviour; GameParejasCarSO refers to it through controller.
/// </summary>
public class GameParejasCarController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void Update () {
	}
}
