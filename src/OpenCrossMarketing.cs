using System;
using System.Collections;
using System.Collections.Generic;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using Zalmera.Controller;

/// <summary>
/// Opens another game when this UI element is clicked. If a matching package is installed on the
/// Android device, it is launched directly. Otherwise an offline alert, a parental-control gate on
/// low-end devices, or an interstitial is shown, and this component is passed along. OpenStoreLink
/// builds the store or tracking URL for GameID. In banner mode, the first click after a banner
/// download switches GameID to the banner's game. OpenUrlScheme tries a URL scheme and uses the
/// pause flag to tell whether another app opened.
/// </summary>
public class OpenCrossMarketing : MonoBehaviour, IPointerClickHandler {

    public games_id GameID;
    public bool IsBanner = false;
    private bool mIsAppLeft;
    private bool isBannerLoaded = false;

    /// <summary>
    /// Installed state is the active state of the first child, so the object needs at least one
    /// child.
    /// </summary>
    public bool ItWasInstalled {
        set {
            transform.GetChild(0).gameObject.SetActive(value);
        }
        get {
            return transform.GetChild(0).gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Set by checkPackageAppIsPresent and read by StartPackage, so the check must run before
    /// launching.
    /// </summary>
    string devicePackageId;
    public void OnPointerClick(PointerEventData eventData) {
        // Clicks are ignored until a ParseController exists.
        if (Singleton<ParseController>.instance == null) {
            return;
        }
        // Consumes the download flag, so only the first banner click after a download swaps
        // GameID. Later clicks keep the swapped id.
        if (Singleton<ParseController>.instance.BannerDownloaded && IsBanner) {
            Singleton<ParseController>.instance.BannerDownloaded = false;
            isBannerLoaded = true;
            GameID = Singleton<ParseController>.instance.BannerGameID;
        }
        OpenGame();
    }

    public void OpenStoreLink() {
        // Three cases: an empty URL opens the native store by app id, an AppsFlyer link gets
        // tracking parameters, and anything else is opened as-is.
        var url = General.GetUrl(GameID);
        if (String.IsNullOrEmpty(url)) {
            SingletonNativeAppStore<AppstoreHandler>.Instance.openAppInStore(General.GetAppID(GameID));
        } else if(url.Contains("app.appsflyer")) {
            // Example: with IsBanner and LastImageName "img" the result is
            // url?pid=<bundle>&c=banner&af_sub1=img. With no image name the af_sub1 part is
            // dropped.
            string value = "&af_sub1=";

            if (String.IsNullOrEmpty(InterstitialController.LastImageName)) {
                value = string.Empty;
            } else {
                value += InterstitialController.LastImageName;
            }

            if (IsBanner) {
                Application.OpenURL(url  + "?pid=" + General.GetBundleID() + "&c=banner" + value);
            } else {
                Application.OpenURL(url  + "?pid=" + General.GetBundleID() + "&c=icon" + value);
            }
        } else {
            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// Any pause or resume marks the app as left, which OpenUrlScheme reads as the scheme having
    /// opened.
    /// </summary>
    void OnApplicationPause(bool Pause) {
        mIsAppLeft = true;
        if(Pause) {
            // StopCoroutine with a string stops only coroutines started through StartCoroutine
            // with that same name.
            StopCoroutine("OpenUrlScheme");
        }
    }

    /// <summary>
    /// Opens the scheme and waits one second. A pause or resume in that time means another app took
    /// over, and the flag is cleared for next time. Otherwise the same fallbacks as
    /// launchAppAndroid apply.
    /// </summary>
    IEnumerator OpenUrlScheme() {
        Application.OpenURL(GameID.url_scheme + "://");
        yield return new WaitForSeconds(1);
        if (mIsAppLeft) {
            mIsAppLeft = false;
        } else if(Application.internetReachability == NetworkReachability.NotReachable) {
            MobileNativePopups.OpenAlertDialog("No Internet detected", "wow.. can't find a connection. Please connect to internet", "OK", () => {
                Debug.Log("Ok was pressed");
            });
            print("Connection is offline");
        } else if (General.IsLowEndDevice()) {
            ParentalControl.Instance.ShowParentalControl(this);
        } else {
            InterstitialController.Instance.ShowInterstitial(this);
        }
    }

    public void OpenGame() {
        launchAppAndroid();
    }

    public void launchAppAndroid() {
        string bundle = General.GetBundle(GameID);
        // Fallback order: launch if installed, alert if offline, parental control on low-end
        // devices, otherwise an interstitial.
        if (checkPackageAppIsPresent(bundle)) {
            StartPackage();
        } else if (Application.internetReachability == NetworkReachability.NotReachable) {
            MobileNativePopups.OpenAlertDialog("No Internet detected", "wow.. can't find a connection. Please connect to internet", "OK", () => {
                Debug.Log("Ok was pressed");
            });
            print("Connection is offline");
        } else if (General.IsLowEndDevice()) {
            ParentalControl.Instance.ShowParentalControl(this);
        } else {
            InterstitialController.Instance.ShowInterstitial(this);
        }
    }

    private bool checkPackageAppIsPresent(string package) {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        // The match uses Contains, so the first listed package whose name includes the bundle
        // wins. For example, "com.a.game" also matches "com.a.game.lite" if that is listed
        // earlier.
        var installed_packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int packageCount = installed_packages.Call<int>("size");
        for (int i = 0; i < packageCount; i++) {
            AndroidJavaObject app = installed_packages.Call<AndroidJavaObject>("get", i);
            String package_name = app.Get<String>("packageName");
            if (package_name.Contains(package)) {
                devicePackageId = package_name;
                return true;
            }
        }
        return false;
    }

    private void StartPackage() {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // Launches the exact package name found by the check, not the bundle string from General.
        var launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", devicePackageId);
        currentActivity.Call("startActivity", launchIntent);
    }
}
