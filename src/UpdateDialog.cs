using UnityEngine;

/// <summary>
/// Asks to update this game; starts in the level active so Awake sets instance, then hides itself.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
	public static UpdateDialog instance;

	private games_id game;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Stays open if Show came before the first frame.
		if (game == null)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show(games_id g)
	{
		game = g;
		gameObject.SetActive(true);
	}

	public void UpdateClicked()
	{
		string url = General.GetUrl(game);
		if (string.IsNullOrEmpty(url))
		{
			SingletonNativeAppStore<AppstoreHandler>.Instance.openAppInStore(General.GetAppID(game));
		}
		else
		{
			Application.OpenURL(url);
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
