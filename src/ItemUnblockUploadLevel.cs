/*
 * Holds the locked or unlocked state of one level item: unblockAnimation turns on the particles,
 * hides the blocker and sets both flags, and canLaunchAnimation returns true only while neither
 * flag is set, that is, before the first unlock.
 */
using UnityEngine;

public class ItemUnblockUploadLevel : MonoBehaviour {
	
	public object itemVO;
	[HideInInspector]	public UI2DSprite image2DSprite;
	public GameObject particleGO;
	public GameObject blocker;
	[HideInInspector]	public bool isAnimationUnblock;
	[HideInInspector]	public bool isUnblocked;

	// opciones 
	private Transform cachedTransform;

	public Transform transform {
		get {
			if (cachedTransform == null) {
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}
	}

	private void Awake() {
		image2DSprite	= GetComponent<UI2DSprite>();
	}

	public bool canLaunchAnimation() {
		return (isUnblocked) ? false : ((isAnimationUnblock) ? false : true);
	}

	public void unblockAnimation() {
		particleGO.SetActive(true);	
		isAnimationUnblock	= true;
		blocker.SetActive(false);
		isUnblocked			= true;
	}
}
