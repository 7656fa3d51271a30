/*
 * On mouse release, flips the "toggle" bool on the target Animator, or on this object's own
 * Animator when no target is set, and only when that parameter exists. The new value goes to
 * OnToggleAction, and TriggerMouseUp is then invoked. An optional heart object is also revealed,
 * at most once. Start must run before clicks, because it resolves the animator and the parameter
 * flag.
 */
using System;
using UnityEngine;

namespace Zalmera.Controller
{

[RequireComponent (typeof(BoxCollider2D))]
public class AnimController : MonoBehaviour {

	const string param = "toggle";
	public Animator target;
	public GameObject heart;
	internal Action<bool> OnToggleAction;

	internal Action TriggerMouseUp;
	internal Animator animator;
	AnimatorControllerParameter[] parameters;
	bool toggleExist;
	bool heartConsumed;

	void Start () {
		animator = target ? target.GetComponent<Animator>() : GetComponent<Animator>();
		parameters = animator.parameters;
		foreach(var parameter in parameters) {
			// The flag is OR-accumulated over all parameters, so it is true if any parameter is
			// named "toggle".
			toggleExist |= parameter.name == param;
		}
	}

	public void OnMouseUp() {
		if(toggleExist) {
			ToggleState();
			if (TriggerMouseUp != null) {
				TriggerMouseUp ();
			}
		}

		// heartConsumed keeps the heart from being re-activated on later clicks, even if something
		// else hides it again.
		if (!heartConsumed && heart != null) {
			heartConsumed = true;
			heart.SetActive (true);
		}
	}

	void ToggleState() {
		var state = !animator.GetBool(param);
		animator.SetBool(param, state);
		if (OnToggleAction != null) {
			OnToggleAction (state);
		}
	}
}
}
