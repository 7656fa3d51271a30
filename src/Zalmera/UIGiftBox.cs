/*
 * The gift button next to the heart bar, which plays "jump" when the bar fills. Clicking it while
 * the bar is not full runs the base button click, plays "click" and raises the gift-box event.
 * Clicking it while the bar is full requests the fish tank scene, resets the heart counter to 0
 * and empties the bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera
{
	public class UIGiftBox : UIButton {
		public UIHeartBar heartBar;
		internal bool isBarFull;

		void Start()
		{
			// A saved count of 7 marks the bar full at start, because a completion event raised
			// before this subscription would be missed.
			if(Model.DataManager.Instance.HeartsCounter == 7) {
				HandleOnHeartBarComplete ();
			}
			UIEventManager.Instance.OnHeartBarComplete += HandleOnHeartBarComplete;
		}

		void OnDestroy() {
			UIEventManager.Instance.OnHeartBarComplete -= HandleOnHeartBarComplete;
		}

		void HandleOnHeartBarComplete ()
		{
			isBarFull = true;
			GetComponent<Animator>().Play("jump");
		}

		public override void OnPointerClick( PointerEventData eventData )
		{
			SoundManager.Instance.Play (SoundManager.SoundType.Effect, "Button Press",loop:false);
			if (!isBarFull) {
				// The base call raises the button-click event with this button's Type.
				base.OnPointerClick (eventData);
				GetComponent<Animator> ().Play ("click");
				UIEventManager.Instance.TriggerClickGiftBox ();
			} else {
				GetComponent<Animator>().Play("default");
				UIEventManager.Instance.TriggerLoadFishTankScene ();
				Model.DataManager.Instance.HeartsCounter = 0;
				// HideAllHearts also clears isBarFull on this button.
				heartBar.HideAllHearts();
				isBarFull = false;
			}
		}

		void CompleteAnimJump() {
		}

		void CompleteAnimClick() {
			GetComponent<Animator>().Play("default");
		}

	}
}
