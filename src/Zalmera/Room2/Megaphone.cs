/*
 * Plays a voice line when the megaphone is dragged to a character's mouth, and sometimes a clang
 * on collision. Dragging onto a Mouth-tagged collider sets inArea and picks a random clip from the
 * list that matches the name of that collider's parent. MouseDrag clears inArea once the
 * megaphone's position leaves the mouth's bounds, so the next entry can speak again. A new line
 * starts only when no earlier line is still playing.
 */
using Zalmera.Controller;
using UnityEngine;

namespace Zalmera.Room2
{
    [RequireComponent(typeof(PickController))]
    public class Megaphone : MonoBehaviour
    {
        public string[] womanSounds;
        public string[] kidsSounds;
        public string[] policeSounds;
        public string[] thiefSounds;
        public string[] manSounds;
        public string[] copWoman;

        PickController pickController;
        Collider2D mouthArea;
        bool inArea;
        /// <summary>
        /// Holds the last voice line so that a new one is not started over it.
        /// </summary>
        AudioController sound;

        void Start()
        {
            pickController = this.GetComponent<PickController>();
            pickController.TriggerMouseDrag += MouseDrag;
            pickController.TriggerActionDrag += OnTargetActionDrag;
        }
        void MouseDrag()
        {
            if (inArea && mouthArea != null)
            {
                if (!mouthArea.bounds.Contains(this.transform.position))
                {
                    inArea = false;
                }
            }
        }
        void OnTargetActionDrag(Collider2D collider)
        {
            if (!collider.CompareTag("Mouth") || inArea)
                return;

            inArea = true;

            mouthArea = collider;

            PlaySound(collider);
        }
        void PlaySound(Collider2D collider)
        {
            // Stays "None" for any parent name missing from the switch and is passed to Init as it
            // is.
            string soundAUX = "None";
            // Uses the parent's name, so the Mouth collider has to sit directly under the
            // character object.
            switch (collider.transform.parent.name)
            {
                case "Burglar1":
                case "Burglar2":
                    // Int Random.Range excludes its upper bound, so any clip from 0 to Length - 1
                    // can be picked.
                    soundAUX = thiefSounds[Random.Range(0, thiefSounds.Length)];
                    break;
                case "Officer":
                case "Teacher":
                case "Salesman":
                case "Doctor":
                    soundAUX = manSounds[Random.Range(0, manSounds.Length)];
                    break;
                case "Detective":
                case "Cop":
                    soundAUX = policeSounds[UnityEngine.Random.Range(0, policeSounds.Length)];
                    break;
                case "Boy":
                case "Girl":
                case "GirlTeen":
                case "BoyTeen":
                    soundAUX = kidsSounds[Random.Range(0, kidsSounds.Length)];
                    break;
                case "Woman":
                    soundAUX = womanSounds[Random.Range(0, womanSounds.Length)];
                    break;
                case "CopWoman":
                    soundAUX = copWoman[Random.Range(0, copWoman.Length)];
                    break;
            }
            // The first call creates the controller. Later entries replace it only once the
            // previous line has finished; otherwise that entry stays silent.
            if (sound == null)
            {
                sound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, soundAUX, 1.0f, panEnable: false, source: this.transform, pooled: true);
                sound.Play();
            }
            else
            {
                if (sound.IsPlaying == false)
                {
                    sound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, soundAUX, 1.0f, panEnable: false, source: this.transform, pooled: true);
                    sound.Play();
                }


            }


        }
        void OnCollisionEnter2D(Collision2D coll)
        {
            // Range(0, 100) yields 0 to 99, and only 51 to 99 pass, so 49 impacts in 100 play the
            // sound.
            if (Random.Range(0, 100) > 50)
            {
                SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Megaphone Sound");
            }

        }
        void OnDestroy()
        {
            pickController.TriggerActionDrag -= OnTargetActionDrag;
        }
    }
}
