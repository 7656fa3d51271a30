/*
 * Shows and hides a hearts menu by toggling the animator's "isVisible" flag in response to UI
 * events. Showing the menu schedules a hide after 3 seconds, which a completed heart bar cancels.
 * The gift box button flips visibility and, when that shows the menu, schedules the same hide.
 * Another event opens the fish tank scene with the pick menu flagged.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalmera;

namespace Zalmera
{
	public class UIHeartsMenu : MonoBehaviour 
	{
		bool isVisible;
		Animator animator;
		public Zalmera.Model.Scene sceneName;

		void OnEnable() 
		{
			isVisible = false;
			animator = GetComponent<Animator>();

			UIEventManager.Instance.OnButtonClick += HandleOnButtonClick;
			UIEventManager.Instance.OnHeartBarComplete += HandleOnHeartBarComplete;
			UIEventManager.Instance.OnShowHeartsMenu += HandleOnShowHeartsMenu;
			UIEventManager.Instance.OnLoadFishTankScene += HandleOnLoadFishTankScene;
		}

		void OnDisable() 
		{
			isVisible = false;
			UIEventManager.Instance.OnButtonClick -= HandleOnButtonClick;
			UIEventManager.Instance.OnHeartBarComplete -= HandleOnHeartBarComplete;
			UIEventManager.Instance.OnShowHeartsMenu -= HandleOnShowHeartsMenu;
			UIEventManager.Instance.OnLoadFishTankScene -= HandleOnLoadFishTankScene;
		}

		void HandleOnShowHeartsMenu()
		{
			CancelInvoke("SetAnimation");
			isVisible = true;
			animator.SetBool("isVisible", isVisible);
			Invoke("SetAnimation", 3);
		}

		void HandleOnHeartBarComplete()
		{
			CancelInvoke("SetAnimation");
		}

		void HandleOnButtonClick (ButtonType type)
		{
			print("### HEART MENU CLICK");
			if(type == ButtonType.GiftBox)
			{
				CancelInvoke("SetAnimation");
				// SetAnimation flips the flag, so a click on a shown menu hides it and no hide is
				// scheduled again.
				SetAnimation();
				if(isVisible)
				Invoke("SetAnimation", 3);
			}
		} 

		void SetAnimation() 
		{
			isVisible = !isVisible;
			animator.SetBool("isVisible", isVisible);
		}

		void HandleOnLoadFishTankScene()
		{
			Model.DataManager.Instance.ShowPickFishMenu = true;
			EventManager.Instance.TriggerChangeScene(sceneName);
		}
	}
}
