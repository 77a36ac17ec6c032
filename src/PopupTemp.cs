using UnityEngine;
using DG.Tweening;

public class PopupTemp : MonoBehaviour
{
	public UI2DSprite background;

	public Transform window;

	Transform cachedTransform;
	public Transform transform{ get { if (cachedTransform == null) { cachedTransform = GetComponent<Transform> (); } return cachedTransform; } }

	// Use this for initialization
	void Start ()
	{
		// From() tweens from alpha 0 to the current alpha, which fades the background in.
		DOTween.To (()=> background.alpha, (alpha) => {background.alpha = alpha;}, 0, 0.4f).From();


		// DOMove takes world coordinates, but x and z here are read from localPosition.
		window.DOMove (new Vector3(window.localPosition.x, -20, window.localPosition.z), 0.5f).From().SetEase(Ease.OutBack);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void onPressExit () {

		// The fade runs with the 0.4 s window move, so it ends before the popup is destroyed.
		DOTween.To (()=> background.alpha, (alpha) => {background.alpha = alpha;}, 0, 0.4f);
		
		
		window.DOMove (new Vector3(window.localPosition.x, -20, window.localPosition.z), 0.4f).SetEase (Ease.InBack).OnComplete (() => {
			// The popup is destroyed when the window move ends, whether or not the fade has
			// finished.
			Destroy (this.gameObject);
		});
		
	}
}
