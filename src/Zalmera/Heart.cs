/*
 * A collectable heart. Collect checks DataManager and may defer to a parent HeartsTiming;
 * otherwise it counts the heart, moves it to the UI layer and plays "scale". Half a second later
 * it raises the click-heart event, and UIHeartBar answers by calling AnimGoToSlot. That coroutine
 * moves the heart to its slot over about 20 frames, reveals the slot, asks the bar to check for
 * completion and then deactivates the heart.
 */
using UnityEngine;
using System.Collections;
using System;
using Zalmera.Model;

namespace Zalmera
{
	using Utils;

	public class Heart : MonoBehaviour {

		[HideInInspector]
		public float creationTime;

		[HideInInspector]
		public bool ToCollect;

		void Start () {
			// Any object whose name contains "hidden" starts inactive.
			if(name.Contains ("hidden")) {
				gameObject.SetActive (false);
			}
		}

		void CompleteAnim() {
			UIEventManager.Instance.TriggerClickHeart (gameObject);
		}

		public void Collect() {
			if(!DataManager.Instance.CanCollectHearts) {
				return;
			}

			// A heart not flagged ToCollect whose parent has a HeartsTiming hands off to the
			// parent's LoadHeart and is not counted.
			if(!ToCollect && transform.parent != null) {
				var parent = transform.parent.GetComponent<HeartsTiming>();
				if(parent != null) {
					parent.LoadHeart();
					return;
				} 
			}

			// Disabling the collider keeps a second tap from counting the same heart twice.
			GetComponent<BoxCollider2D>().enabled = false;
			DataManager.Instance.HeartsCounter++;
			SoundManager.Instance.Play (SoundManager.SoundType.Effect, "Get Heart",loop:false);
			var sr = GetComponent<SpriteRenderer>();
			sr.sortingLayerName = "UI";
			sr.sortingOrder = 10;
			GetComponent<Animator>().Play("scale");
			UIEventManager.Instance.TriggerShowHeartsMenu();

			// CompleteAnim is invoked by name, so renaming it stops the slot animation from ever
			// starting.
			Invoke ("CompleteAnim", 0.5f);
		}

		public void AnimGoToSlot(Transform target) {
			StartCoroutine (YAnim (target));
		}

		IEnumerator YAnim(Transform target) {
			float counter = 0;
			var from = transform.position;
			while (counter < 1) {
				// Steps of 0.05 take about 20 frames to reach 1, whatever the distance.
				counter += .05f;
				transform.position = Vector3.Lerp (from, target.transform.position, counter);
				yield return null;
			}
			// The slot's Image is enabled too, because HideAllHearts disables it.
			target.gameObject.SetActive (true);
			target.GetComponent<UnityEngine.UI.Image>().enabled = true;

			UIEventManager.Instance.TriggerCheckHeartBar ();
			gameObject.SetActive (false);
		}
	}
}
