// Stands in for the push-notification plug-in: there is no push service here, so it answers false.
using System;
using System.Collections;
using UnityEngine;

public class PushNotificator : MonoBehaviour
{
	public static PushNotificator Instance;
	public event Action<bool> OnPushNotificatorResponse;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		StartCoroutine(Respond());
	}

	IEnumerator Respond()
	{
		yield return null;
		if (OnPushNotificatorResponse != null)
		{
			OnPushNotificatorResponse(false);
		}
	}
}
