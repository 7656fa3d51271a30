using UnityEngine;

namespace Zalmera
{
	/// <summary>
	/// On the back-to-top-menu button it logs the "MainMenu" screen when analytics exist and
	/// changes to nextScene. If ParseController exists, it also has it clear and fetch its
	/// cross-marketing objects again.
	/// </summary>
	public class UITopMenu : MonoBehaviour 
	{
		public Model.Scene nextScene;

		void Start()
		{
			UIEventManager.Instance.OnButtonClick += HandleOnButtonClick;
		}

		void OnDestroy()
		{
			UIEventManager.Instance.OnButtonClick -= HandleOnButtonClick;
		}

		void HandleOnButtonClick (ButtonType type)
		{
			if(type == ButtonType.BackTopMenu)
			{
				if(GoogleAnalyticsV4.Instance != null)
				{
					GoogleAnalyticsV4.Instance.LogScreen("MainMenu");
				}
				EventManager.Instance.TriggerChangeScene(nextScene);

				if(Singleton<ParseController>.instance != null)
				{
					Singleton<ParseController>.instance.ClearForReload();
					Singleton<ParseController>.instance.GetCrossMarketingObjects();
				}
			}
		}
	}
}
