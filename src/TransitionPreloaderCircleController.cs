/*
 * Fades this object's UIPanel in and out with DOTween, using velocity as the tween duration in
 * seconds. showLoader activates the object and fades from 0 to 1. hideLoader fades from the
 * current alpha to 0 after delayAutoTransitionDelay and then deactivates the object. Both call the
 * optional callback with true once their tween completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TransitionPreloaderCircleController: MonoBehaviour {
	public UI2DSprite background;
	private UIPanel panel;
	private Transform cachedTransform;
	/// <summary>
	/// Caches the Transform on first access; this member hides the inherited transform property.
	/// </summary>
	public Transform transform {
		get {
			if ( cachedTransform == null ) {
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}
	}
	public bool autoTransition = true;
	/// <summary>
	/// This delay is applied only by hideLoader.
	/// </summary>
	public float delayAutoTransitionDelay = 0f;
	/// <summary>
	/// This value is the fade duration in seconds, so a larger value means a slower fade.
	/// </summary>
	public float velocity = 0.5f;
	public event EventHandler callbackOnFinishAnimaIn;
	public event EventHandler callbackOnFinishAnimaOut;
	public delegate void EventHandler();
	void Start () {
		if(autoTransition) {
            this.hideLoader();
		}
		panel = GetComponent<UIPanel>();
	}

    public void showLoader( Action<Boolean> callback = null ) {
        this.transform.gameObject.SetActive(true);
        panel.alpha = 0;
        DOTween.To (
            () => { 
                   return panel.alpha; 
            }
         , (float alpha) => { 
            panel.alpha = alpha; 
         }
         , 1f, velocity)
        .OnComplete( ()=> {
            if(callback!=null){ 
                callback(true); 
            }
        });
    }

    public void hideLoader( Action<Boolean> callback = null ) {
        // The object is activated so that the fade-out can run even if it was inactive.
        this.transform.gameObject.SetActive(true);
        DOTween.To (
            () => { 
                    return panel.alpha; 
            }
            , (float alpha) => { 
                panel.alpha = alpha; 
            }
            , 0f, velocity)
            .SetDelay( 0f + delayAutoTransitionDelay)
            .OnComplete( ()=> {
                this.transform.gameObject.SetActive(false);
                if(callback!=null){ 
                    callback(true); 
                }
        });
    }
}
