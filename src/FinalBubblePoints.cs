/*
 * Reveals a score: showPuntuation pops the object in from zero scale. It then plays the particles
 * and counts the center label up to the points, and 1.3 s later the header coin label starts
 * counting up too. hide shrinks and deactivates the object, then restores the scale that
 * showPuntuation saved, so a show must come before a hide.
 */
using UnityEngine;
using DG.Tweening;

public class FinalBubblePoints : MonoBehaviour {
	private Transform cachedTransform;
	public UILabel centerBubbleLabel;
	public Transform pointFinishBubbles;
	public ParticleSystem particlesBubbles;
	public HeaderUserModuleController header;
	private System.Action callbackFinishAnim;
	private System.Action callbackInitBubbles;
	private Vector3 originalLocalScale;

	public Transform transform {
		get {
			if (cachedTransform == null) { 
				cachedTransform = GetComponent <Transform>();
			}
			return cachedTransform;
		}
	}

	void Start () {
	}
	
	void Update () {
	}

	public void showPuntuation (int points, float delay = 0, System.Action _callbackFinishAnim = null, System.Action _callbackInitBubbles = null) {
		callbackFinishAnim = _callbackFinishAnim;
		callbackInitBubbles = _callbackInitBubbles;
		centerBubbleLabel.text = "0";
		gameObject.SetActive (true);
		originalLocalScale = transform.localScale;
		// From() runs the tween from scale 0 up to the current scale, after the given delay.
		transform.DOScale (0.0f, 0.7f)
		.SetEase (Ease.OutBack)
		.From ()
		.SetDelay (delay).OnComplete (() => {
			if (callbackInitBubbles != null) {
				callbackInitBubbles();
			}
			particlesBubbles.gameObject.SetActive(true);
			particlesBubbles.Play();
			// The int tween shows whole numbers only; 120 points over 2.4 s climb about 50 a
			// second.
			DOTween.To(()=> 0, text => {
				centerBubbleLabel.text = "" + text;
			}, points, 2.4f)
			.SetEase(Ease.Linear)
			.SetDelay(0)
			.OnComplete(() => {
				particlesBubbles.Stop();
				if (callbackFinishAnim != null) {
					callbackFinishAnim();
				}
			});

			// Coins are read once here and never written; with 300 coins and 120 points the label
			// ends at 420x.
			int userCoins = UserProxy.GetInstance().userVO.coins;
			DOTween.To(()=> 0, text => {
				header.labelCoins.text = "" + (userCoins + text) + "x";
			}, points, 2.4f)
				.SetEase(Ease.Linear)
				.SetDelay(1.3f);
		});
	}

	public void hide (System.Action _callbackFinishAnim = null) {
		callbackFinishAnim = _callbackFinishAnim;
		particlesBubbles.gameObject.SetActive (false);
		transform.DOScale (0.0f, 0.4f)
		.SetEase (Ease.InBack)
		.SetDelay (0)
		.OnComplete (() => {
			gameObject.SetActive(false);
			transform.localScale = originalLocalScale;
			if (callbackFinishAnim != null) {
				callbackFinishAnim();
			}
		});
	}
}
