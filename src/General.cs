/*
 * Maps the store chosen in the static SelectedStore property to store-specific values: name tags,
 * banner priority keys, bundle IDs, and per-store fields read from a games_id record. Each getter
 * switches on SelectedStore, so set it before calling them; until assigned, it is AppStore, the
 * enum's first value. The default branches run only for a value cast outside the four members, and
 * they log before returning an empty string, null or -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class General {
	public enum Store {  AppStore, PlayStore, AmazonPaid, AmazonUnderground }
	
	/// <summary>
	/// Unity reports systemMemorySize in megabytes, so a device with 512 MB counts as low end and
	/// one with 550 MB or more does not.
	/// </summary>
	public static bool IsLowEndDevice(){
		if(SystemInfo.systemMemorySize < 550)
		{
			Debug.Log("##### This is a low end device!!!");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns an empty string for the App Store and an underscore-led tag for each of the other
	/// stores.
	/// </summary>
	public static string GetPlatform()
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return string.Empty;
		case General.Store.PlayStore:
			return "_android";
		case General.Store.AmazonPaid:
			return "_amazon_paid";
		case General.Store.AmazonUnderground:
			return "_amazon";
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
	
	/// <summary>
	/// Static, so one value serves every getter here and it starts as Store.AppStore until
	/// assigned.
	/// </summary>
	public static Store SelectedStore { get; set; }
	
	public static bool IsAmazon()
	{
		if(SelectedStore == General.Store.AmazonPaid || SelectedStore == General.Store.AmazonUnderground)
		{
			return true;
		}
		return false;
	}

	public static string GetBannerPriority()
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return "iOS_banner_priority";
		case General.Store.PlayStore:
			return "android_banner_priority";
		case General.Store.AmazonPaid:
			return "amazon_banner_priority_paid";
		case General.Store.AmazonUnderground:
			return "amazon_banner_priority";
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
	
	/// <summary>
	/// Callers must check for null, which the default branch returns; the record may also hold null
	/// or an empty list, and InterstitialController.ShowInterstitial treats both as an error.
	/// </summary>
	public static IList<string> GetInterstitials(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.Interstitials_iOS;
		case General.Store.PlayStore:
			return g.Interstitials_android;
		case General.Store.AmazonPaid:
			return g.Interstitials_amazon_paid;
		case General.Store.AmazonUnderground:
			return g.Interstitials_amazon;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return null;
		} 
	}
	
	/// <summary>
	/// -1 marks the default branch, so callers comparing versions should not treat it as a real
	/// version.
	/// </summary>
	public static float GetVersionUpdate(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.version_update;
		case General.Store.PlayStore:
			return g.version_update_android;
		case General.Store.AmazonPaid:
			return g.version_update_amazon_paid;
		case General.Store.AmazonUnderground:
			return g.version_update_amazon;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return -1;
		} 
	}
	
	public static int GetUpdateType(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.update_type;
		case General.Store.PlayStore:
			return g.update_type_android;
		case General.Store.AmazonPaid:
			return g.update_type_amazon_paid;
		case General.Store.AmazonUnderground:
			return g.update_type_amazon;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return -1;
		} 
	}
	
	/// <summary>
	/// App Store and Play Store share game_bundle; only the two Amazon stores read their own
	/// fields.
	/// </summary>
	public static string GetBundle(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.game_bundle;
		case General.Store.PlayStore:
			return g.game_bundle;
		case General.Store.AmazonPaid:
			return g.amazon_bundle_paid;
		case General.Store.AmazonUnderground:
			return g.amazon_bundle;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
	
	public static string GetUrl(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.ios_url;
		case General.Store.PlayStore:
			return g.android_url;
		case General.Store.AmazonPaid:
			return g.amazon_url_paid;
		case General.Store.AmazonUnderground:
			return g.amazon_url;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
	
	public static string GetAppID(games_id g)
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return g.AppIDiOS;
		case General.Store.PlayStore:
			return g.AppIDAndroid;
		case General.Store.AmazonPaid:
			return g.AppIDAmazon_paid;
		case General.Store.AmazonUnderground:
			return g.AppIDAmazon;
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
	
	/// <summary>
	/// Constant IDs: three stores share one value and only Amazon Underground has its own.
	/// </summary>
	public static string GetBundleID()
	{
		switch (SelectedStore) 
		{
		case General.Store.AppStore:
			return "example.police";
		case General.Store.PlayStore:
			return "example.police";
		case General.Store.AmazonPaid:
			return "example.police";
		case General.Store.AmazonUnderground:
			return "example.police.underground";
		default:
			Debug.Log("### SelectedStore is incorrect!!");
			return string.Empty;
		} 
	}
}
