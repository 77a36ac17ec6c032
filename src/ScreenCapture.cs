/*
 * Captures the main camera into a texture and shares it through an Android send intent. take only
 * raises a flag, and the next OnGUI call performs the capture. shareLastTake then writes that
 * capture, or MyImage if none exists, to a PNG file and passes it to startActivity through Unity's
 * current activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenCapture : MonoBehaviour {
	public Texture2D MyImage;
	public RenderTexture overviewTexture;
	private GameObject OVcamera;
	private Camera camOV;
	private bool isTheMoment;
	public string path = string.Empty;
	private Texture2D lastScreenTexture;

	void Awake() {
		// Throws if no object carries the MainCamera tag, because GetComponent is called on the
		// result.
		OVcamera = GameObject.FindGameObjectWithTag ("MainCamera");
		camOV = OVcamera.GetComponent<Camera> ();
	}

	void OnGUI() {
		if (isTheMoment) {
			isTheMoment = false;
			setPhotoScreen ();
		}
	}

	/// <summary>
	/// Only logs, and only when a camera target or an active render texture has been left set.
	/// </summary>
	void LateUpdate() {
		if (camOV.targetTexture != null) {
			Debug.Log ("camOV : " + camOV.targetTexture);
		}
		var rt = RenderTexture.active;
		if (rt != null) {
			Debug.Log ("RenderTexture.active : " + rt);
		}
	}

	public void take() {
		isTheMoment = true;
	}

	public void shareLastTake() {
		StartCoroutine (SaveAndShare());
	}

	private void setPhotoScreen(){ 
		int resWidth = Screen.width; 
		int resHeight = Screen.height;
		// A screen-sized render texture with a 24-bit depth buffer; the image is RGB24, with no
		// alpha and no mipmaps.
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		camOV.targetTexture = rt;
		Texture2D image = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		camOV.Render ();
		RenderTexture.active = rt;
		image.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		// Restoring the camera target and the active texture lets the camera draw to the screen
		// again before the temporary texture is destroyed.
		camOV.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		// The previous capture is released before the new one takes its place.
		if (lastScreenTexture != null) {
			Destroy(lastScreenTexture);
		}
		lastScreenTexture = image;
	}

	IEnumerator SaveAndShare() {
		yield return new WaitForEndOfFrame ();

		byte[] bytes;
		if (lastScreenTexture != null) {
			bytes = lastScreenTexture.EncodeToPNG ();
		} else {
			bytes = MyImage.EncodeToPNG ();
		}	
		// The same file name is reused, so each share overwrites the previous file.
		string path = Application.persistentDataPath + "/MyImage.png";
		System.IO.File.WriteAllBytes (path, bytes);

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Intent setters return the intent, so each call is typed as returning an
		// AndroidJavaObject.
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "image/*");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "BubbleBip");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TITLE"), "BubbleBip");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "BubbleBip");

		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaClass fileClass = new AndroidJavaClass ("java.io.File");
		AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

		bool fileExist = fileObject.Call<bool> ("exists");
		Debug.Log ("File exist : " + fileExist);
		// The file is attached as EXTRA_STREAM only when it exists; otherwise the intent carries
		// just the text extras.
		if (fileExist) {
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
		}

		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

		currentActivity.Call ("startActivity", intentObject);
	}
}
