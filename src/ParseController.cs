using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Loads the cross-marketing games from url, checks this game's record for an update and picks
/// the banner game. Lives across level loads.
/// </summary>
public class ParseController : MonoBehaviour
{
	public string url;
	public List<games_id> Games = new List<games_id>();

	public games_id BannerGameID { get; private set; }
	public bool BannerDownloaded { get; set; }

	[Serializable]
	class ParseResults
	{
		public List<games_id> results;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		GetCrossMarketingObjects();
	}

	public void GetCrossMarketingObjects()
	{
		StartCoroutine(LoadGames());
	}

	public void ClearForReload()
	{
		StopAllCoroutines();
		Games.Clear();
		BannerGameID = null;
		BannerDownloaded = false;
	}

	IEnumerator LoadGames()
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("### Cross marketing not loaded: " + www.error);
			yield break;
		}

		Games = JsonUtility.FromJson<ParseResults>(www.text).results;
		string bundle = General.GetBundleID();
		games_id thisGame = Games.Find(g => General.GetBundle(g) == bundle);

		if (thisGame != null && General.GetVersionUpdate(thisGame) > float.Parse(Application.version, CultureInfo.InvariantCulture) && UpdateDialog.instance != null)
		{
			UpdateDialog.instance.Show(thisGame);
		}

		foreach (games_id g in Games)
		{
			if (g != thisGame && (BannerGameID == null || BannerPriority(g) > BannerPriority(BannerGameID)))
			{
				BannerGameID = g;
			}
		}
		BannerDownloaded = BannerGameID != null;
	}

	/// <summary>
	/// Reads the priority field that General.GetBannerPriority names for the selected store.
	/// </summary>
	static int BannerPriority(games_id g)
	{
		FieldInfo field = typeof(games_id).GetField(General.GetBannerPriority());
		return field != null ? (int)field.GetValue(g) : 0;
	}
}
