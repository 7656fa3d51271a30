/*
 * Downloads one image per call on its own new GameObject and raises OnLoad with the texture, or
 * null on any error; the empty default handler lets OnLoad fire unsubscribed.
 */
using UnityEngine;
using System.Collections;
using System;

public class WWWTextureLoader : MonoBehaviour {

	private string _url;
	
	
	public event Action<Texture2D> OnLoad = delegate {};
	
	public static WWWTextureLoader Create() {
		GameObject go =  new GameObject("WWWTextureLoader");
		return go.AddComponent<WWWTextureLoader>();
	}

	public void LoadTexture(string url) {
		_url = url;
		StartCoroutine(LoadCoroutin());
	}
	
	IEnumerator LoadCoroutin() {
		WWW www = new WWW(_url);
		yield return www;
		
		if(www.error == null) {
			OnLoad(www.texture);
		} else {
			OnLoad(null);
		}
	}

}
