/*
 * Runs the helicopter scene's buttons. Most methods play a button sound and toggle an Animator
 * state or a looping sound. The Animators' current states serve as the toggle memory. Four sounds
 * are created at Start, and their volumes follow EventManager scene changes, muted outside the
 * roof scene. Takeoff needs both rotor layers playing and layer 3 in Default. It then hides the
 * scene button, locks the toggles for the cutscene and plays the takeoff animation.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalmera.Controller;
using Zalmera.Model;
using System.Collections;

namespace Zalmera
{
	public class CommandCenter : MonoBehaviour 
	{
		public ButtonScene buttonScene;
		public Animator helicopterAnim;
		public Animator lights;
		public Animator windsock;
		public SpriteRenderer heliBodyFront;
		public BoxCollider2D heliSeat;
		public Sprite[] heliBG;
		public Toggle[] buttons;

		internal AudioController topRottorSound;
		internal AudioController rearRotorSOund;
		internal AudioController windSockSound;
		internal AudioController takeOffSound;

		bool isDoorOpened;
		int heliBGCount;
		bool isRoofScene;
		
		void Start()
		{
			topRottorSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Helicopter Main Propeller Loop", 1, true, transform, true);
			rearRotorSOund = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Helicopter Rear Propeller Loop", 1, true, transform, true);
			windSockSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Windsock Blowing Loop", 1, true, transform, true);
			takeOffSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Helicopter Take Off Valkyrie Version 2", 1, false, transform, true);

			EventManager.Instance.OnChangeScene += HandleSceneChange;
		}

		void HandleSceneChange(Scene newScene)
		{
			isRoofScene = newScene == Scene.Roof;
			// Volume is 1 on the roof and 0 anywhere else.
			int volume = newScene == Scene.Roof? 1: 0;
			windSockSound.Volume = volume;
			takeOffSound.Volume = volume;

			// While layer 3 is in OnAir, the rotor loop volumes are left unchanged by the scene
			// switch.
			if(helicopterAnim.GetCurrentAnimatorStateInfo(3).IsName("OnAir"))
				return;

			topRottorSound.Volume = volume;
			rearRotorSOund.Volume = volume;
		}

		public void RotorSounds(int volume)
		{
			// Outside the roof scene, the rotor volumes stay as set by the scene change.
			if(!isRoofScene)
				return;

			topRottorSound.Volume = volume;
			rearRotorSOund.Volume = volume;
		}

		/// <summary>
		/// state names both a switch case and an Animator layer and state of the same name. For
		/// "Door", layer Door plays Default if it is already in Door, otherwise it plays Door.
		/// </summary>
		public void Helicopter(string state)
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press", 1, false, false, true, null, false);
			switch (state)
			{
				case "Door":
					SoundManager.Instance.Play(SoundManager.SoundType.Effect, 
					                           isDoorOpened? "Helicopter Door Close": "Helicopter Door Open", 
					                           1, false, false, true, null, false);
					isDoorOpened = !isDoorOpened;
					// The seat is usable only while the door is open.
					HeliSeat(isDoorOpened);
					break;
				case "RotorTop":
					if(topRottorSound.IsPlaying)
						topRottorSound.Stop();
					else
						topRottorSound.Play();
					break;
				case "RotorBack":
					if(rearRotorSOund.IsPlaying)
						rearRotorSOund.Stop();
					else
						rearRotorSOund.Play();
					break;
			}

			int index = helicopterAnim.GetLayerIndex(state);
			helicopterAnim.Play(helicopterAnim.GetCurrentAnimatorStateInfo(index).IsName(state)? "Default": state, index);
		}

		void HeliSeat(bool state)
		{
			heliSeat.enabled = state;

			// The seat's child box colliders are switched together with the seat collider.
			foreach(BoxCollider2D bCol in heliSeat.transform.GetChildsComponents<BoxCollider2D>())
				bCol.enabled = state;
		}

		public void RoofLights()
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press", 1, false, false, true, null, false);
			// Layer 0 being in the Lights state means the lights are on. That picks both the sound
			// and the next state.
			bool state = lights.GetCurrentAnimatorStateInfo(0).IsName("Lights");

			string audioName = state? "Helipad Lights Turn Off": "Helipad Lights Turn On";
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, audioName, 1, false, false, true, null, false);

			lights.Play(state? "Default": "Lights");
		}

		public void Windsock()
		{
			bool state = windsock.GetCurrentAnimatorStateInfo(0).IsName("Windsock");
			windsock.Play(state? "Default": "Windsock");

			if(state)
				windSockSound.Stop();
			else
				windSockSound.Play();
		}

		public void HeliTakeoff()
		{
			if(isRoofScene)
				SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press", 1, false, false, true, null, false);

			if(!helicopterAnim.GetCurrentAnimatorStateInfo(0).IsName("RotorTop"))
				return;

			if(!helicopterAnim.GetCurrentAnimatorStateInfo(1).IsName("RotorBack"))
				return;

			if(helicopterAnim.GetCurrentAnimatorStateInfo(3).IsName("Default"))
			{
				buttonScene.gameObject.SetActive(false);
				StartCoroutine(YWaitToFinishCutScene());
				// Invoke runs this same method again after 10 seconds, repeating all of these
				// checks.
				Invoke("HeliTakeoff", 10);
				helicopterAnim.Play("Takeoff");
				takeOffSound.Play();
			}
		}

		public IEnumerator YWaitToFinishCutScene()
		{
			foreach (Toggle button in buttons)
				button.interactable = false;

			// The toggles stay locked for 9 seconds, one second before the delayed HeliTakeoff
			// call.
			yield return new WaitForSeconds(9);

			foreach (Toggle button in buttons)
				button.interactable = true;

			buttonScene.gameObject.SetActive(true);

		}

		public void HeliBackground()
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press", 1, false, false, true, null, false);
			// The counter increments before the modulo, so with 3 sprites the presses show indices
			// 1, 2, 0, 1 in turn.
			heliBodyFront.sprite = heliBG[++heliBGCount%heliBG.Length];
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Spray Helicopter", 1, false, false, true, null, false);
		}

		void OnDestroy()
		{
			EventManager.Instance.OnChangeScene -= HandleSceneChange;
		}
	}
}
