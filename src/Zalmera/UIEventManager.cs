/*
 * A process-wide hub of UI events, created on first access; each Trigger method raises its event
 * only when there are subscribers. In the heart flow, Heart raises show-menu and then click-heart.
 * UIHeartBar sends the heart to a slot, and the heart then raises check-bar. A full bar raises
 * heart-bar-complete, which UIGiftBox catches.
 */
using UnityEngine;

namespace Zalmera
{
	public class UIEventManager {

		public delegate void NoParam();
		public delegate void GameObjectParam(GameObject go);
		public delegate void CharacterTypeParam(CharacterType type);
		public delegate void ButtonTypeParam(ButtonType type);

		public event GameObjectParam OnClickHeart;
		public event NoParam OnShowHeartsMenu;
		public event NoParam OnHeartBarComplete;
		public event NoParam OnClickGiftBox;
		public event NoParam OnLoadFishTankScene;
		public event ButtonTypeParam OnButtonClick;
		public event CharacterTypeParam OnCharacterClick;
		public event NoParam OnCheckHeartBar;

		static UIEventManager _instance;

		public static UIEventManager Instance {
			get {
				if(_instance == null) {
					// The instance is created lazily without locking and is never replaced
					// afterwards.
					_instance = new UIEventManager ();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The collected heart's GameObject is passed on; UIHeartBar uses it to start the slot
		/// animation.
		/// </summary>
		public void TriggerClickHeart (GameObject go) {
			if (OnClickHeart != null) {
				OnClickHeart (go);
			}
		}

		public void TriggerShowHeartsMenu () {
			if (OnShowHeartsMenu != null) {
				OnShowHeartsMenu ();
			}
		}

		public void TriggerHeartBarComplete () {
			if (OnHeartBarComplete != null) {
				OnHeartBarComplete ();
			}
		}

		/// <summary>
		/// UIGiftBox raises this only when the bar is not full.
		/// </summary>
		public void TriggerClickGiftBox () {
			if(OnClickGiftBox != null) {
				OnClickGiftBox ();
			}
		}

		/// <summary>
		/// UIGiftBox raises this when it is clicked while the bar is full.
		/// </summary>
		public void TriggerLoadFishTankScene() {
			if(OnLoadFishTankScene != null) {
				OnLoadFishTankScene ();
			}
		}

		/// <summary>
		/// Every UIButton click raises this, with the button's Type.
		/// </summary>
		public void TriggerButtonClick(ButtonType type) {
			if(OnButtonClick != null) {
				OnButtonClick(type);
			}
		}

		/// <summary>
		/// UICharacter raises this on pointer down.
		/// </summary>
		public void TriggerCharacterClick(CharacterType type) {
			if (OnCharacterClick != null) {
				OnCharacterClick(type);
			}
		}

		public void TriggerCheckHeartBar() {
			if(OnCheckHeartBar != null) {
				OnCheckHeartBar();
			}
		}
	}
}
