/*
 * Captures the screen into a texture and shares it with a score message. On the two whichStore
 * values checked, the capture is also written as a PNG under the persistent data path and sent
 * through an Android send intent. Share captures and shares in one coroutine. Capture only takes
 * the screenshot, while gameplay is paused, so that SharePrecaptured can later send that saved
 * image. isProcessing keeps the coroutines from overlapping.
 */
using UnityEngine;
using System.Collections;
using System;

using System.IO;

public class ShareManager : MonoBehaviour {

	public PackagesManager packagesManager;
	private bool isProcessing;
	private int currentScore;
	private string destination;
	private Texture2D screenTexture;
	private string fileName = "cannons.png";
	private string subject = "Cannons of War!";
	private string title = "Cannons of War!";
	private string text = "I just scored SCORE_HERE on Cannons of War! That was so cool! Can you beat my score? ";

	void Start(){
		// The file path is fixed in Start, so every capture overwrites the same file.
		destination = Path.Combine(Application.persistentDataPath, fileName);
	}

	public void Share(int score){
		currentScore = score;
		if(!isProcessing){
			// While a capture or share coroutine is running, the request is dropped, but
			// currentScore is still updated.
			StartCoroutine("ShareCR");
		}
	}

	private IEnumerator ShareCR(){
		isProcessing = true;
		// Waiting for the end of the frame lets ReadPixels read the fully rendered screen.
		yield return new WaitForEndOfFrame();
		TakeScreenshot();
		if(packagesManager.whichStore == App_Stores.Debug || packagesManager.whichStore == App_Stores.Google){
			ShareAndroid();
		}
		else{
			ShareIOS();
		}
		isProcessing = false;
	}

	public void SharePrecaptured(int score){
		currentScore = score;
		if(packagesManager.whichStore == App_Stores.Debug || packagesManager.whichStore == App_Stores.Google){
			ShareAndroid();
		}
		else{
			ShareIOS();
		}
	}

	public void Capture(){
		if(!isProcessing){
			StartCoroutine("CaptureCR");
		}
	}

	private IEnumerator CaptureCR(){
		// Setting timeScale to 0 freezes scaled-time gameplay around the capture. Time resumes at
		// 1 afterward, whatever its earlier value.
		Time.timeScale = 0;
		isProcessing = true;
		yield return new WaitForEndOfFrame();
		TakeScreenshot();
		isProcessing = false;	
		Time.timeScale = 1;
	}

	private void TakeScreenshot(){
		// The previous capture's texture is released before a new full-screen one is made.
		if(screenTexture != null){
			Destroy(screenTexture);
		}
		// The full-screen texture is RGB24 without alpha and is created with mipmaps.
		screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		// The PNG file is written only for these two store values. Otherwise, the capture stays in
		// screenTexture only.
		if(packagesManager.whichStore == App_Stores.Debug || packagesManager.whichStore == App_Stores.Google){
			byte[] dataToSave = screenTexture.EncodeToPNG();
			File.WriteAllBytes(destination, dataToSave);
		}
	}

	private void ShareAndroid(){
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent"); 
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")); 
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"); 
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), BuildMessage());
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"); 
		currentActivity.Call("startActivity", intentObject);
	}

	private void ShareIOS(){
	}

	private string BuildMessage(){
		// The placeholder is replaced with the current score, and the share URL is appended at the
		// end.
		string message = text.Replace("SCORE_HERE", currentScore + string.Empty);
		message += packagesManager.GetShareURL();
		return message;
	}
}
