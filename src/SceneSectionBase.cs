/*
 * Base behaviour for scene sections. superStart caps the frame rate at 60, shows the transition
 * preloader and caches its controller. It must run before transitionPreloaderController is read,
 * since that field is set only there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSectionBase : MonoBehaviour {
	// Transition preloader
	public Transform 							transitionPreloader;
	[HideInInspector]
	public TransitionPreloaderCircleController 	transitionPreloaderController;

	// Content Popups in use
	public Transform 							contentPopups;

	// Cached Transform
	private Transform cachedTransform;

	public void superStart(){
        Application.targetFrameRate = 60;
		transitionPreloader.gameObject.SetActive (true);
		transitionPreloaderController = transitionPreloader.GetComponent<TransitionPreloaderCircleController>();
	}

	//.................................................................

	public new Transform transform {
		get {
			if(cachedTransform == null)
				cachedTransform = GetComponent<Transform>();
			
			return cachedTransform;
		}
	}

	private void OnDestroy()
	{
		// Frees assets left unreferenced once the section is destroyed.
		Resources.UnloadUnusedAssets();
	}

	

}
