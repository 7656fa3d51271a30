/*
 * Clicking asks the assigned characters panel to toggle and plays the menu button sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera {
public class UIButtonShowPanel : MonoBehaviour, IPointerClickHandler {

	public UICharactersPanel panel;

	public void OnPointerClick(PointerEventData eventData) {
		panel.ShowOrHide ();
		SoundManager.Instance.Play (SoundManager.SoundType.Effect, "Menu Button Press",loop:false);
	}
}
}
