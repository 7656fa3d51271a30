/*
 * Toggles the character panel through the animator's "isVisible" bool. Showing the panel hides the
 * cross-promo items and schedules an automatic hide after 5 seconds. Hiding it brings the
 * cross-promo back after 0.75 seconds, but only if the panel is still hidden then.
 */
using UnityEngine;

namespace Zalmera {
public class UICharactersPanel : MonoBehaviour {

	public Animator anim;
	public UICrossPromoPanel crossPromo;
	public bool isShowing;

	public void ShowOrHide() {
		// Cancelling both pending calls keeps a manual toggle from being followed by a stale
		// auto-hide or cross-promo show.
		CancelInvoke ("ShowOrHide");
		CancelInvoke ("ShowCrossPromo");
		if (!anim.GetBool ("isVisible")) {
			isShowing = true;
			anim.Play ("show");
			anim.SetBool ("isVisible", true);
			Invoke ("ShowOrHide", 5);
			HideCrossPromo ();
		} else {
			isShowing = false;
			anim.SetBool ("isVisible", false);
			Invoke ("ShowCrossPromo", .75f);
		}
	}

	void HideCrossPromo() {
		crossPromo.HideAllCrossPromo ();
	}

	void ShowCrossPromo() {
		if (!anim.GetBool ("isVisible")) {
			crossPromo.ShowAllCrossPromo ();
		}
	}
}
}
