/*
 * Plays a siren when the object snaps onto a target through AttachToTarget.OnSnap: the "Siren
 * {index} Loop" sound at half volume, plus the "anim" animation. Picking the siren up stops both.
 * After each snap a coroutine polls every frame until the sound ends, then returns the animator to
 * "Default".
 */
using System.Collections;
using UnityEngine;
using Zalmera.Controller;
using Zalmera;

namespace Zalmera
{
    [RequireComponent(typeof(PickController), typeof(AttachToTarget))]
    public class SirenSounds : MonoBehaviour
    {
        public int index; //for sound mapping, sires sounds
        public string ToggleAnimParam;
        
        PickController pc;

        AttachToTarget at;
        AudioController sound;
        void Start()
        {
            pc = GetComponent<PickController>();
            at = GetComponent<AttachToTarget>();
            at.OnSnap += PlaySirenSound;
            pc.TriggerMouseDown += StopSirenSound;
            // index picks the clip, e.g. 2 gives "Siren 2 Loop"; 0.5 is the starting volume.
            sound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, string.Format("Siren {0} Loop", index), .5f, false, null, false);
        }

        public void StopSirenSound()
        {
            sound.Stop();
            // Needs an Animator on this object, as does PlaySirenSound.
            GetComponent<Animator>().Play("Default");
        }

        public void PlaySirenSound()
        {
            sound.Play();
            GetComponent<Animator>().Play("anim");
            // Each snap starts its own poller; every poller ends once the sound stops.
            StartCoroutine(YCheckSound());
        }

        IEnumerator YCheckSound() 
        {
            while (sound.IsPlaying)
            {
                yield return null;
            }
            StopSirenSound();
        }

        /// <summary>
        /// Takes an int, so it can only set whole volumes such as 0 or 1, replacing the starting
        /// 0.5.
        /// </summary>
        public void SirenVolume(int volume) 
        {
            sound.Volume = volume;
        }

        void OnDestroy()
        {
            at.OnSnap -= PlaySirenSound;
            pc.TriggerMouseDown -= StopSirenSound;
        }
    }
}
