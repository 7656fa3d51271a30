/*
 * On a pointer release, plays onSound when the animator's "toggle" flag is set and offSound
 * otherwise, at this object's transform.
 */
using UnityEngine;
using Zalmera.Controller;
using Zalmera;

namespace Zalmera.Controller
{
	[RequireComponent(typeof(AnimController))]
	public class ToggleSoundController : MonoBehaviour 
	{
		public string onSound;
		public string offSound;
		private AnimController animController;

		void Start () 
		{
			animController = GetComponent<AnimController>();
		}

		public void OnMouseUp ()
		{
			// Nothing plays unless both sounds are set.
			if(string.IsNullOrEmpty(onSound) || string.IsNullOrEmpty(offSound)) return;
			bool toggle = animController.animator.GetBool("toggle");
			string playSound = toggle ? onSound : offSound;
			SoundManager.Instance.Play(Zalmera.SoundManager.SoundType.Effect, playSound, 1f, false, false, true, transform, true);
		}

		void OnDestroy()
		{
			animController.TriggerMouseUp -= OnMouseUp;
		}
	}
}
