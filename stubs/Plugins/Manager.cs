// Stands in for the install-store validation plug-in (a licence-type check): it always refuses.
using System;
using UnityEngine;

public class Manager : MonoBehaviour
{
	public void ValidateApp(Action<string> callback)
	{
		Debug.Log("Store validation: not available, refused");
		callback(null);
	}
}
