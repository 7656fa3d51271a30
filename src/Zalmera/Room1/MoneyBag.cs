/*
 * Clicking the bag toggles its open state, plays the matching sound and flips the active state of
 * each child.
 */
using UnityEngine;

namespace Zalmera.Room1
{
	public class MoneyBag : MonoBehaviour 
	{
		bool isOpened;

		void OnMouseUp()
		{	
			string audioName = isOpened? "Money Bag Close": "Money Bag Open";
			isOpened = !isOpened;

			SoundManager.Instance.Play(SoundManager.SoundType.Effect, audioName, 1, false, false, true, null, false);
			foreach(Transform child in transform)
				child.gameObject.SetActive(!child.gameObject.activeSelf);
		}
	}
}
