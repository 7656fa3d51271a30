/*
 * Tracks whether the character slider is out. A Family button click toggles it at once, and each
 * toggle that shows it schedules a toggle back after 3 seconds. A character click cancels any
 * pending toggle and schedules a fresh one. A picked object dropped over the slider while the
 * panel is showing deactivates the matching scene character. OnDrag and OnDrop pause that timer
 * and block or restore InputManager sliding. Subscriptions live from OnEnable to OnDisable.
 */
using UnityEngine;

namespace Zalmera
{
public class UICharactersSlider : MonoBehaviour {

	public bool isVisible;
	public UICharactersPanel characterPanel;

	Animator animator;
	int counter;
	const int menuSlideBackTime = 3;

	void OnEnable() {
		// The slider counts as hidden each time it is enabled.
		isVisible = false;
		animator = GetComponent<Animator>();

		UIEventManager.Instance.OnButtonClick += HandleOnButtonClick; 
		UIEventManager.Instance.OnCharacterClick += HandleOnCharacterClick; 
		EventManager.Instance.OnDropGameObject += HandleOnDropGameObject;
	}

	void HandleOnCharacterClick (CharacterType type)
	{
		CancelInvoke ("MenuVisibility");
		// For example, character clicks at t = 0 and t = 2 give a single toggle at t = 5.
		Invoke ("MenuVisibility", menuSlideBackTime);
	}

	void HandleOnDropGameObject (GameObject go)
	{
		if(!characterPanel.isShowing) { return; }
		// The drop counts only when the pointer's screen position lies inside this slider's rect.
		if(RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.mousePosition, Camera.main)) {
			foreach(Transform child in transform) {
				// Every child is expected to carry a UICharacter; a match is made by comparing
				// instance IDs.
				var ch = child.GetComponent<UICharacter>();
				if (ch.characterRef.GetInstanceID() == go.GetInstanceID()) {
					print(go.name);
					go.SetActive (false);
				}
			}
		}
	}

	void OnDisable()
	{
		UIEventManager.Instance.OnButtonClick -= HandleOnButtonClick; 
		EventManager.Instance.OnDropGameObject -= HandleOnDropGameObject;
		UIEventManager.Instance.OnCharacterClick -= HandleOnCharacterClick; 
	}

	void HandleOnButtonClick (ButtonType type)
	{
		if(type != ButtonType.Family) { return; }

		MenuVisibility ();
	}

	void MenuVisibility() {
		// A pending slide-back is dropped, so a manual close is not undone by it.
		CancelInvoke ("MenuVisibility");
		isVisible = !isVisible;
		if(isVisible) {
			// Only a toggle that shows the slider schedules a slide-back; the toggle that hides it
			// schedules nothing.
			Invoke ("MenuVisibility", menuSlideBackTime);
		}
	}

	public void OnDrag() {
		CancelInvoke ("MenuVisibility");
		// While doNotSlide is true, InputManager skips drag and scroll handling during a hold.
		Camera.main.GetComponent<Controller.InputManager>().doNotSlide = true;
	}

	public void OnDrop() {
		// When the slider is still out, dropping restarts the 3-second slide-back.
		if(isVisible) {
			Invoke ("MenuVisibility", menuSlideBackTime);
		}
		Camera.main.GetComponent<Controller.InputManager>().doNotSlide = false;
	}
}
}
