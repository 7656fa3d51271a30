/*
 * JsonUtility in ParseController fills these fields by matching JSON keys to field names, and a
 * key that is absent leaves the default null or 0. ParseController.BannerPriority reads one of the
 * four banner priority ints by reflection.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One game record of the cross-marketing server, with a field per store where the stores differ.
/// </summary>
[Serializable]
public class games_id
{
	public string objectId;
	public string name;
	public string game_bundle;
	public string amazon_bundle;
	public string amazon_bundle_paid;
	public string ios_url;
	public string android_url;
	public string amazon_url;
	public string amazon_url_paid;
	public string AppIDiOS;
	public string AppIDAndroid;
	public string AppIDAmazon;
	public string AppIDAmazon_paid;
	public string url_scheme;
	public List<string> Interstitials_iOS;
	public List<string> Interstitials_android;
	public List<string> Interstitials_amazon;
	public List<string> Interstitials_amazon_paid;
	public float version_update;
	public float version_update_android;
	public float version_update_amazon;
	public float version_update_amazon_paid;
	public int update_type;
	public int update_type_android;
	public int update_type_amazon;
	public int update_type_amazon_paid;
	/// <summary>
	/// Do not rename these four fields: BannerPriority looks one up by the name
	/// General.GetBannerPriority returns, and a name it cannot find counts as priority 0.
	/// </summary>
	public int iOS_banner_priority;
	public int android_banner_priority;
	public int amazon_banner_priority;
	public int amazon_banner_priority_paid;
}
