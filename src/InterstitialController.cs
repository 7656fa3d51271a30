/*
 * Shows a cross-promotion image for an OpenCrossMarketing entry: ShowInterstitial picks an image
 * name for the selected store, DownloadInterstitial fetches it and scales the panel in, and
 * CloseInterstitial scales it out before resetScaleInterstitialDone hides it and frees the sprite.
 * A missing list, an empty list or a failed download goes straight to the parental-control gate
 * instead. The static Instance, set in Awake, and the downloading flag are shared state: while a
 * download runs, the loading image spins and no second download starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterstitialController : MonoBehaviour
{

	public static InterstitialController Instance;
	public GameObject Interstitial;
	public GameObject LoadingImage;
	public GameObject Fade;
	
	private OpenCrossMarketing currentCrossMarketing;
	private bool downloaded;
	private Sprite interstitialImage;
	private bool downloading;
	public static string LastImageName = string.Empty;
	public static string PreviewUrl = "https://assets.example/game-preview/";
	
	
	public bool IsVisible{ get; set; }
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		// Keeps the parent object, and so this controller, alive across scene loads; the component
		// therefore needs a parent.
		DontDestroyOnLoad(this.transform.parent.gameObject);    
	}
	
	void Update()
	{
		if(downloading)
		{
			LoadingImage.transform.localRotation = Quaternion.Euler(LoadingImage.transform.localRotation.eulerAngles + Vector3.forward * 100 * Time.deltaTime); 
		}
	}
	
	public void InstallClicked()
	{
		ParentalControl.Instance.ShowParentalControl(currentCrossMarketing);
		
		iTween.ScaleFrom(ParentalControl.Instance.gameObject, iTween.Hash("scale", new Vector3(0.4f, 0.5f, 1f), "ignoretimescale", true, "time", 0.5f, "easetype", "spring", "onStart", "resetScaleParentalControl"));
	}
	
	public void CloseInterstitial()
	{     
		// iTween invokes resetScaleInterstitialDone by name on this object when the scale-out
		// finishes, so renaming that method breaks the close.
		iTween.ScaleTo(Interstitial, iTween.Hash("scale", new Vector3(-0.05f, 0.05f, 1), "ignoretimescale", true, "time", 0.5f, "easetype", "spring", "oncomplete", "resetScaleInterstitialDone", "oncompletetarget", this.gameObject));
	}
	
	public void ShowInterstitial(OpenCrossMarketing current)
	{
		LastImageName = string.Empty;		
		currentCrossMarketing = current;

		var interstitials = General.GetInterstitials(current.GameID);
		
			if(interstitials != null)
			{
				if(interstitials.Count > 0)
				{
					// While a download is running, a second call skips fetching but still marks
					// the interstitial visible.
					if(!downloading)
					{
						downloading = true;
						LoadingImage.SetActive(true);
						// The saved index is 1-based. With three images and nothing saved, index
						// is random in 1 to 3, say 3, so interstitials[2] is shown and 1 is saved;
						// the next call shows interstitials[0] and saves 2, and later calls
						// alternate between the first two images.
						int index = PlayerPrefs.GetInt("InterstitialIndex", 0);
						
						// If it has never saved a index, generates a random index
						if(index == 0 || index > interstitials.Count)
						{						
							// Range's upper bound is exclusive for ints, hence Count + 1.
							index = UnityEngine.Random.Range(1, interstitials.Count + 1);
						}
						
						LastImageName = interstitials[index - 1];
						StartCoroutine(DownloadInterstitial(PreviewUrl + LastImageName));
						


						if(index == 1)
						{
							index = 2;
						}
						else
						{
							index = 1;
						}
						
						PlayerPrefs.SetInt("InterstitialIndex", index);
					}

					print("SHOW interstitial");
					IsVisible = true;
				}
				else
				{
					OnError();
				}
			}
			else
		{          

			OnError();
		}

	}
	
	IEnumerator DownloadInterstitial (string url) 
	{
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
		{
			// Read once: each read of www.texture makes a new texture.
			Texture2D texture = www.texture;
			interstitialImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1);
			Interstitial.GetComponent<UnityEngine.UI.Button>().image.sprite = interstitialImage;
			Interstitial.SetActive(true);
			Fade.SetActive(true);				
			iTween.ScaleFrom(Interstitial, iTween.Hash("scale", new Vector3(0.4f, 0.5f, 1f), "ignoretimescale", true, "time", 0.5f, "easetype", "spring", "onStart", "resetScaleInterstitial"));
		}
		else
		{    
			OnError();
		}     
		// Cleared on success and failure alike, so the next ShowInterstitial can download again.
		downloading = false;
		LoadingImage.SetActive(false);
	}
	
	void OnError()
	{
		print("HIDE interstitial");
		IsVisible = false;
		print("Error downloading Interstitial image. Opening parental control");
		
		ParentalControl.Instance.ShowParentalControl(currentCrossMarketing);
		LastImageName = string.Empty;
	}
	
	void resetScaleInterstitial()
	{
		Interstitial.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	void resetScaleParentalControl()
	{
		ParentalControl.Instance.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	void resetScaleInterstitialDone()
	{    
		ReleaseMemory();
		Interstitial.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		Interstitial.SetActive(false);
		Fade.SetActive(false);		
		print("HIDE interstitial");
		IsVisible = false;
	}
	
	void ReleaseMemory()
	{
		Interstitial.GetComponent<UnityEngine.UI.Image>().sprite = null;
		interstitialImage = null;
		Resources.UnloadUnusedAssets();
	}
}
