// Stands in for the native app store plug-in: the store page opens through Application.OpenURL.
using UnityEngine;

public class SingletonNativeAppStore<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}

public class AppstoreHandler : SingletonNativeAppStore<AppstoreHandler>
{
	public void openAppInStore(string appId)
	{
		Application.OpenURL("market://details?id=" + appId);
	}
}
