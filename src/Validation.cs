/*
 * Waits for the first push-notification response, then adds a Manager component to this object and
 * asks it to validate the app. The result string is mapped to a store label, which is printed and
 * passed to any OnValidationResponse subscriber. Awake publishes the instance and keeps its object
 * alive across scene loads.
 */
using System;
using UnityEngine;

public class Validation : MonoBehaviour
{
	public static Validation Instance = null;

	Manager m_manager = null;

	public Action<String> OnValidationResponse;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{
		PushNotificator.Instance.OnPushNotificatorResponse += HandlePushNotificatorResponse;
	}

	void HandlePushNotificatorResponse (bool state)
	{
		// Unsubscribing before doing anything else means a later push response cannot add a second
		// Manager or start a second validation.
		PushNotificator.Instance.OnPushNotificatorResponse -= HandlePushNotificatorResponse;
		Debug.Log ("### VALIDATION - START");
		m_manager = gameObject.AddComponent<Manager> ();
		Action<String> callback = ValidateCallback;
		m_manager.ValidateApp (callback);
	}

	void ValidateCallback (String result)
	{
		// A null result becomes "fail", which contains none of the keywords below, so it ends as
		// "not_recognized".
		if (result == null) {
			result = "fail";
		}
		String sourceStore = null;
		// The checks run in order and the first matching substring wins; for example, a result
		// containing both "valid" and "android" yields "appstore".
		if (result.Contains ("valid")) {
			sourceStore = "appstore";
		} else if (result.Contains ("android")) {
			sourceStore = "google";
		} else if (result.Contains ("amazon")) {
			sourceStore = "amazon";
		} else {
			sourceStore = "not_recognized";
		}
		print ("### VALIDATION - CALLBACK SOURCE STORE: " + sourceStore);
		if (OnValidationResponse != null) {
			OnValidationResponse (sourceStore);
		}

	}
}
