using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a sprite from Resources without blocking and puts it on a UI2DSprite.
/// </summary>
public class LoaderAsyncSprites2D {

	/// <summary>
	/// Run with StartCoroutine. The sprite is set only if the UI2DSprite still exists when the load
	/// ends; a missing resource leaves it empty.
	/// </summary>
	public static IEnumerator loadAsyncImage(UI2DSprite sprite, string resourcesSrc) {
		if (string.IsNullOrEmpty (resourcesSrc)) {
			yield break;
		}
		ResourceRequest request = Resources.LoadAsync<Sprite> (resourcesSrc);
		yield return request;
		if (sprite != null) {
			sprite.sprite2D = request.asset as Sprite;
		}
	}
}
