/*
 * A row of heart slots. OnEnable fills slots from the saved count, subscribes and checks for
 * completion. Each clicked heart flies to the first inactive slot. A check raises the win sound
 * and the bar-complete event when every slot is active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zalmera
{
	public class UIHeartBar : MonoBehaviour {

		public List<GameObject> hearts;
		public UIGiftBox giftBox;
		
		void OnEnable()
		{
			FillHeartBarOnStart ();
			UIEventManager.Instance.OnClickHeart += HandleOnClickHeart;
			UIEventManager.Instance.OnCheckHeartBar += HandleOnCheckHeartBar;
			HandleOnCheckHeartBar ();
		}

		void OnDisable()
		{
			UIEventManager.Instance.OnClickHeart -= HandleOnClickHeart;
			UIEventManager.Instance.OnCheckHeartBar -= HandleOnCheckHeartBar;
		}

		public void HideAllHearts() {
			// Clearing the gift box flag keeps it in step with the now-empty bar.
			giftBox.isBarFull = false;
			foreach(var go in hearts) {
				go.SetActive (false);
				go.GetComponent<UnityEngine.UI.Image>().enabled = false;
			}
		}

		void HandleOnCheckHeartBar ()
		{
			print ("### CHECK HEART BAR");

			// Any inactive slot ends the check early, so an empty list counts as full.
			for(int i = 0; i < hearts.Count; i++) {
				if(!hearts[i].activeSelf) {
					return;
				}
			}

			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Win Gift Effect",loop:false);
			UIEventManager.Instance.TriggerHeartBarComplete ();

		}

		void HandleOnClickHeart(GameObject go) {
			int index = 0;
			// When no slot is inactive, index stays 0 and the heart flies to the first slot.
			for(int i = 0; i < hearts.Count; i++) {
				if(!hearts[i].activeSelf) {
					index = i;
					break;
				}
			}

			go.GetComponent<Heart> ().AnimGoToSlot (hearts[index].transform);

		}

		void FillHeartBarOnStart () {
			Model.DataManager.Instance.SetHearts ();
			// The count maps to leading slots; for example, a count of 3 activates slots 0 to 2.
			for(int i = 0; i < Model.DataManager.Instance.HeartsCounter; i++) {
				hearts[i].gameObject.SetActive(true);
			}
		}
	}
}
