/*
 * Loads the game scene in the background while the menu shows, holding activation until Play is
 * pressed. load starts the async load with activation disabled, shows percent progress, then
 * enables Play; PlayButtonPressed allows activation only once, and only while the parental control
 * and update dialogs are hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject PlayButton;
    private bool playPressed = false;
    public Text progress;
    public GameObject loadingBar;
    public Transform ClickSound;
    private bool GameLoaded;
    public GameObject animation;
    public GameObject YouTubeButton;
    private Color32 highlightedColor = new Color32(245, 245, 245, 255);
    private Color32 pressedColor = new Color32(200, 200, 200, 255);
    private string levelName = "1_game";
    private float lastValue = -1;
    private AsyncOperation async;

    void Awake() 
    {
    }

    // Use this for initialization
    void Start() 
    {
        StartLoading();

        if (GoogleAnalyticsV4.Instance != null)
        {
            GoogleAnalyticsV4.Instance.LogScreen("MainMenu");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spins the loading bar 100 degrees per second around z, every frame, whether or not
        // loading has finished.
        loadingBar.transform.localRotation = Quaternion.Euler(loadingBar.transform.localRotation.eulerAngles + Vector3.forward * 100 * Time.deltaTime); 
    }

    public void PlayButtonPressed()
    {
        if (!GameLoaded)
        {
            return;
        }

        if (!playPressed && !ParentalControl.Instance.gameObject.activeSelf && !UpdateDialog.instance.gameObject.activeSelf)
        {

            PlayButton.transform.GetComponent<SpriteRenderer>().material.color = (Color32.Lerp(PlayButton.transform.GetComponent<SpriteRenderer>().material.color, pressedColor, 30 * Time.deltaTime));
            playPressed = true;

            PlayerPrefs.SetInt("FirstLoading", 1);

            if (GoogleAnalyticsV4.Instance != null)
            {
                GoogleAnalyticsV4.Instance.LogScreen("police_office");
            }

            // Unity activates the held scene only after this flag turns true.
            async.allowSceneActivation = true;
        }
    }

    public void StartLoading() {
        StartCoroutine("load");
    }

    IEnumerator load()
    {
        yield return new WaitForEndOfFrame();

        async = Application.LoadLevelAsync(levelName);
        // With activation disabled Unity stops progress at 0.9, which is why the loop below waits
        // for 0.9 rather than 1.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            // Whole percent, truncated: progress 0.456 shows "45%".
            progress.text = ((int)(async.progress * 100)) + "%";

            if (progress.text == string.Empty)
            {
                progress.text = "Loading...";
            }
			

            // Only when progress has changed does the loop also wait for end of frame, before the
            // usual one-frame yield.
            if (lastValue != async.progress) 
            {
                lastValue = async.progress;
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        if (PlayerPrefs.GetInt("FirstLoading", 0) != 0)
        {
        }

        progress.gameObject.SetActive(false);
        GameLoaded = true;
        animation.SetActive(true);
        print("Loaded");
    }


}
