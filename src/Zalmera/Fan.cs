/*
 * Toggles an extractor fan on each click. The animator speed ramps toward 2 when on or toward 0
 * when off, and the fan plays start and stop sounds, with a loop that follows the start sound. All
 * three sounds are muted outside the Garage scene through the OnChangeScene event. The first click
 * also shows hiddenHeart, once.
 */
using UnityEngine;
using Zalmera.Controller;
using Zalmera.Model;

namespace Zalmera
{
    public class Fan : MonoBehaviour
    {
        public bool IsOn;

        Animator anim;
		bool consumedHeart;
		public GameObject hiddenHeart;
        AudioController fanBgSound;
        AudioController fanStartSound;
        AudioController fanStopSound;

        void Start()
        {
            anim = GetComponent<Animator>();
            // Starting speed matches IsOn, so nothing ramps up at scene load.
            if (IsOn)
                anim.speed = 2;
            else
                anim.speed = 0;


            fanBgSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Extractor Fan Loop", 1, true, transform);
            fanStartSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Extractor Fan Turn On", 1, false, transform);
            fanStopSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Extractor Fan Turn Off", 1, false, transform);

            EventManager.Instance.OnChangeScene += HandleChangeScene;
        }

        void HandleChangeScene(Scene newScene)
        {
            // Sounds keep running elsewhere, only at volume 0.
            int volume = newScene == Scene.Garage ? 1 : 0;
            fanBgSound.Volume = volume;
            fanStartSound.Volume = volume;
            fanStopSound.Volume = volume;
        }

        void OnMouseDown()
        {
            IsOn = !IsOn;

            // All three are stopped first, so quick repeated clicks never layer sounds.
            fanBgSound.Stop();
            fanStartSound.Stop();
            fanStopSound.Stop();

            if (IsOn)
            {
                fanStartSound.Play();
    			// The loop starts 3.835 s after the start sound; turning off before then cancels
    			// that pending start.
    			Invoke("StartFanBGSound", 3.835f);
            }
            else
            {
                fanStopSound.Play();
                CancelInvoke("StartFanBGSound");
            }

            if (!consumedHeart) {
                consumedHeart = true;
                hiddenHeart.SetActive(true);
            }
        }

        void StartFanBGSound() 
        {
            fanBgSound.Play();
        }

        void LateUpdate()
        {
            if (IsOn)
            {
                // Changes by 0.005 per frame, so going from 0 to full speed 2 takes 400 frames.
                anim.speed = Mathf.Clamp(anim.speed + .005f, 0, 2);
            }
            else
            {
                anim.speed = Mathf.Clamp(anim.speed - .005f, 0, 2);
            }
        }

        void OnDestroy()
        {
            // Removes the handler so the singleton's event no longer calls a destroyed fan.
            EventManager.Instance.OnChangeScene -= HandleChangeScene;
        }
    }

}
