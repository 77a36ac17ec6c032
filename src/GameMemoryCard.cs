/*
 * Card view whose Start hides the front and front-OK sprites, so each card begins showing only its
 * back.
 */
using UnityEngine;

public class GameMemoryCard : MonoBehaviour {
	public UI2DSprite cardBack;
	public UI2DSprite cardFront;
	public UI2DSprite cardFrontOK;
	public UI2DSprite cardFrontSprite;
	public bool isCompleted;
	public bool isIn;
	public int idPareja;
	public int id;
	public ButtonController btnController;

	// Use this for initialization
	void Start () {
		this.cardFront.gameObject.SetActive (false);
		this.cardFrontOK.gameObject.SetActive (false);
	}
}
