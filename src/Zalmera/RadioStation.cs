/*
 * Plays walkie-talkie audio as the radio is picked up, held to a mouth or knocked about. Start
 * builds the sound sets and subscribes to four PickController events. Dragging onto a Mouth-tagged
 * collider plays the next chatter clip in turn and schedules a reply 2.6 seconds later. MouseDrag
 * clears inArea once the radio leaves that collider's bounds, so the next entry plays another
 * clip. A Hand-tagged collider sets the toggle parameter on the AnimController's animator, and
 * both clicks and collisions play a random pick-up clip.
 */
using Zalmera.Controller;
using UnityEngine;

namespace Zalmera
{
    [RequireComponent(typeof(AnimController))]
    [RequireComponent(typeof(PickController))]
    public class RadioStation : MonoBehaviour
    {
        PickController pickController;
        AudioController[] pickUpSounds, overMouthSounds;
        AudioController rogerThatSound;
        /// <summary>
        /// Index into overMouthSounds of the next chatter clip, cycling through 0 to 4.
        /// </summary>
        int soundCounter;
        /// <summary>
        /// True while the radio stays inside mouthArea; it keeps the drag events from starting a
        /// clip on every frame of contact.
        /// </summary>
        bool inArea;
        Collider2D mouthArea;

        void Start()
        {
            pickUpSounds = new AudioController[2]
            {
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie 1", 1f),
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie 2", 1f)
            };

            overMouthSounds = new AudioController[5]
            {
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie 3 - Speech", 1f),

                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie Chatter 1", 1f),
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie Chatter 2", 1f),
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie Chatter 3", 1f),
                SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie Chatter 4", 1f)
            };

            rogerThatSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Walkie Roger That", 1f);

            pickController = GetComponent<PickController>();
            pickController.TriggerMouseDown += MouseDown;
            pickController.TriggerActionDrag += OnTargetActionDrag;
            pickController.TriggerMouseDrag += MouseDrag;
            pickController.TriggerAction += OnTriggerAction;
        }
        void MouseDrag()
        {
            if (inArea && mouthArea != null)
            {
                // Tests only the radio's pivot point against the collider's axis-aligned bounds,
                // not the radio's whole shape.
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

            // Cancelling first means that leaving and re-entering the mouth within 2.6 seconds
            // restarts the wait, so only one reply follows the last clip.
            CancelInvoke("RogerThat");

            // Stops every chatter clip so that the new one never overlaps the one before it.
            StopSounds();
           
            if (!overMouthSounds[soundCounter].IsPlaying)
                overMouthSounds[soundCounter].Play();

            // Round-robin advance: with five clips, index 4 goes back to 0 and any other index
            // goes up by one.
            soundCounter = soundCounter == overMouthSounds.Length-1 ? 0 : soundCounter + 1;

            // Called by method name, so renaming RogerThat would silently stop the reply.
            Invoke("RogerThat", 2.6f);

        }
        void MouseDown()
        {
            pickUpSounds[UnityEngine.Random.Range(0, pickUpSounds.Length)].Play();
        }
        void OnTriggerAction(Collider2D collider)
        {
            if (collider.CompareTag("Hand"))
            {            
                GetComponent<AnimController>().animator.SetBool("toggle", true);
            }
        }
        void StopSounds()
        {
            foreach (var item in overMouthSounds)
                item.Stop();
        }
        void RogerThat()
        {
            rogerThatSound.Play();
        }
        void ToggleSound(bool On)
        {
        }
        void OnCollisionEnter2D(Collision2D coll)
        {
            pickUpSounds[UnityEngine.Random.Range(0, pickUpSounds.Length)].Play();
        }
        void OnDestroy()
        {
            pickController.TriggerMouseDown -= MouseDown;
        }
    }
}
