/*
 * Plain data holder for one card: transform, sprite, idPareja, controller, button and completed
 * flag.
 */
using UnityEngine;

public class GameParejasCarSO : GraphicObjectSO {
	public Transform cartaTransform;
	public SpriteRenderer cartaSprite;
	public int idPareja;
	public GameParejasCarController controller;
	public ButtonController btnController;
	public bool isCompleted;
	public string name;

}
