using UnityEngine;

public class AppstoreTestScene : MonoBehaviour {
	public string m_appID_IOS = "YOUR_IOS_APP_ID";
	public string m_appID_Android = "com.example.app";
	
	/// <summary>
	/// Only "ViewApp" is handled, and the store call is skipped in the Editor.
	/// </summary>
	public void OnButtonClick(string buttonName)
	{		
		// ViewApp
		if(  buttonName == "ViewApp" )
		{
			if(!Application.isEditor)
#if UNITY_IOS
				SingletonNativeAppStore<AppstoreHandler>.Instance.openAppInStore(m_appID_IOS);
#else
				SingletonNativeAppStore<AppstoreHandler>.Instance.openAppInStore(m_appID_Android);
#endif
			else
				Debug.Log("AppstoreTestScene:: Cannot view app in Editor.");
		}	
	}
}
