using UnityEngine;
using System.Collections;

public class ShareMe : MonoBehaviour {
	public string myCaption = string.Empty;
	public string myPost = string.Empty;

	public void Share() {
		GetScreenShot();
	}

	void GetScreenShot() {
		Application.CaptureScreenshot("Screenshot.png");
		StartCoroutine(LoadImage());
	}

	/// <summary>
	/// Waits a frame for the capture to be written at the end of this one, then reads the screenshot
	/// back from persistentDataPath and shares it with the caption and post text.
	/// </summary>
	IEnumerator LoadImage() {
		yield return null;
		WWW www = new WWW("File://" + Application.persistentDataPath + "/Screenshot.png");
		yield return www;

		Texture2D img = www.texture;
		UM_ShareUtility.ShareMedia(myCaption, myPost, img);
	}
}
