/*
 * Reloads the current scene. The static flag outlives the reload, so the new scene's instance
 * plays the rebuild sound once in Start and then clears the flag.
 */
using UnityEngine;

namespace Zalmera
{
	public class UIResetScene : MonoBehaviour 
	{
		static bool resetFlag;

		void Start()
		{
			if(!resetFlag) return;
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Remake House v4");
			resetFlag = false;
		}

		public void ResetScene()
		{
			resetFlag = true;
			Application.LoadLevel(Application.loadedLevelName);

			if(Singleton<ParseController>.instance != null)
			{
				Singleton<ParseController>.instance.ClearForReload();
				Singleton<ParseController>.instance.GetCrossMarketingObjects();
			}
		}
	}
}
