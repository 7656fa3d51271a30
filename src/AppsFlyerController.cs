/*
 * Reports the AppsFlyer install media source to subscribers. A single instance registers itself in
 * Awake and survives scene loads. In Start it waits for the first push-notification response. It
 * then unsubscribes, asks AppsFlyer to load conversion data and sets the customer user id. When
 * conversion data arrives, its media_source is parsed and passed on through OnAppsFlyerResponse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AppsFlyerController : MonoBehaviour {

    /// <summary>
    /// Receives the parsed media source, or null when it is empty or cannot be read.
    /// </summary>
    public Action<string> OnAppsFlyerResponse;

    public static AppsFlyerController Instance;

    public string AppsFlyerKey;

    public string iOSAppID;

    public string AndroidAppID;

    [Serializable]
    public struct ConversionData {
        public string media_source;
    }

    private string tempMediaSource;

    void Awake() {
        // The most recently awakened instance wins the static reference.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        // PushNotificator.Instance must already be set when this Start runs.
        PushNotificator.Instance.OnPushNotificatorResponse += HandlePushNotificatorResponse;
    }

    void HandlePushNotificatorResponse(bool state) {
        // Unsubscribes first so the AppsFlyer setup runs only once; the state value is ignored.
        PushNotificator.Instance.OnPushNotificatorResponse -= HandlePushNotificatorResponse;
        print("#### APPSFLYER: start!");
        try {
            print("#### APPSFLYER: try catch");
            // The plugin is given a GameObject name and method names to send its conversion
            // results to.
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
            AppsFlyer.setCustomerUserID(Zalmera.Utilities.GetUDID);
        } catch (Exception ex) {
            print(ex);
        }
    }

    // This method is automatically called when AppsFlyer has established contact with the backend and has pulled in the data
    public void didReceiveConversionData(string conversionData) {
        print("### APPS FLYER - DID RECEIVE CONVERSION DATA");
        string returnMediaSource = null;
        try {
            ConversionData json = JsonUtility.FromJson<ConversionData>(conversionData);
            print("### APPS FLYER - CALLBACK DATA: " + conversionData);
            print("### APPS FLYER - MEDIA SOURCE: " + json.media_source);
            // Example: {"media_source":"x"} yields "x", while an empty value leaves null. A
            // missing value or a parse failure throws, is caught and also leaves null.
            if (json.media_source.Length > 0) {
                returnMediaSource = json.media_source;
            }
        } catch (Exception ex) {
            Debug.Log("### APPS FLYER - CONVERSION ERROR: " + ex);
        }

        // Fires whether or not parsing succeeded, so subscribers always get an answer.
        TriggerAppsFlyerResponse(returnMediaSource);
    }

    private void TriggerAppsFlyerResponse(string mediaSource) {
        if (OnAppsFlyerResponse != null) {
            OnAppsFlyerResponse(mediaSource);
        }
    }
}
