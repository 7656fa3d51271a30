/*
 * Keeps the last awakened instance in a static field so static calls can show or hide its first
 * child, doing nothing before any instance awakes.
 */
using UnityEngine;

public class CrossMarketingController : MonoBehaviour {
	
	public static CrossMarketingController instance;
	
	void Awake() 
	{
		instance = this;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public static void HideCrossMarketingButtons()
	{
		if(instance != null) 
		{
			instance.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	
	public static void ShowCrossMarketingButtons()
	{
		if(instance != null) 
		{
			instance.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
}
