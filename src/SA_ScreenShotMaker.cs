/*
 * Captures the whole screen into a new RGB24 texture after the frame finishes rendering and hands
 * it to OnScreenshotReady; each call makes a texture that nothing here destroys.
 */
using UnityEngine;
using System;
using System.Collections;

public class SA_ScreenShotMaker : SA_Singleton<SA_ScreenShotMaker> {
	
	public Action<Texture2D> OnScreenshotReady;

	public void GetScreenshot() {
		StartCoroutine(SaveScreenshot());
	}
	

	IEnumerator SaveScreenshot() {
		
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		if(OnScreenshotReady != null) {
			OnScreenshotReady(tex);
		}
		
	}

}
