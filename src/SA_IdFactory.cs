using UnityEngine;
using System;
using System.Linq;

public class SA_IdFactory  {
	private const string PP_ID_KEY = "SA_IdFactory_Key";
	// One generator for every read, so two reads close together do not share a time-based seed.
	private static readonly System.Random random = new System.Random();
	
	/// <summary>
	/// A persistent counter: the first read returns 1, and each later read returns one more. The
	/// value is saved on every read.
	/// </summary>
	public static int NextId {
		get {
			int id = 1;
			if (PlayerPrefs.HasKey(PP_ID_KEY)) {
				id = PlayerPrefs.GetInt(PP_ID_KEY);
				id ++;
			}
			
			PlayerPrefs.SetInt(PP_ID_KEY, id);
			
			return id;	
		}
	}
	
	public static string RandomString {
		get {
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			// Eight characters, each drawn from 26 letters and 10 digits.
			return new string(Enumerable.Repeat(chars, 8).Select(s => s[random.Next(s.Length)]).ToArray());
		}
	}
}
