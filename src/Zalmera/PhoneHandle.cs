/*
 * Swaps the phone receiver sprite and drives three pooled sounds as the handle is lifted and put
 * back. Start caches the PickController and the original sprite, then subscribes to its mouse-down
 * and action events. MouseDown shows the lifted sprite, plays the pick-up sound and schedules
 * Sounds half a second later, which plays a random clip from phoneSounds while the receiver is
 * held. TargetAction runs on a PhoneHandle-tagged collider: it cancels that pending call, stops
 * the other sounds, restores the sprite and sorting order and plays the put-down sound.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
    [RequireComponent(typeof(PickController))]
    public class PhoneHandle : MonoBehaviour
    {
        public Sprite pickHandle;
        public AudioClip[] phoneSounds;

        PickController pickController;
        Sprite defaultSprite;
        AudioController soundPickUp, soundPutDown, soundWhileHolding;

        void Start()
        {

            pickController = this.GetComponent<PickController>();
            pickController.TriggerMouseDown += MouseDown;
            pickController.TriggerAction += TargetAction;
            defaultSprite = this.GetComponent<SpriteRenderer>().sprite;

            soundPickUp = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Phone - Pick Up Receiver", 1f, panEnable: false, source: transform, pooled: true);
            soundPutDown = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Phone - Put Down Receiver", 1f, panEnable: false, source: transform, pooled: true);
            // Starts with a placeholder clip name, because Sounds replaces SoundClip before each
            // play.
            soundWhileHolding = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "No sound", 1f, panEnable:true, source: transform, pooled: true);
        }
        void MouseDown()
        {
            // Cancels any pending Sounds call so that repeated clicks restart the half-second
            // delay instead of stacking several calls.
            CancelInvoke("Sounds");

            soundPutDown.Stop();

            if (!soundPickUp.IsPlaying)
                soundPickUp.Play();

            soundWhileHolding.Stop();
            Invoke("Sounds", 0.5f);
            pickController.spriteRenderer.sprite = pickHandle;
        }
        void Sounds()
        {
            if (!soundWhileHolding.IsPlaying)
            {
                // Random.Range with int arguments excludes the upper bound, so with three clips
                // the index is 0, 1 or 2.
                soundWhileHolding.SoundClip = phoneSounds[UnityEngine.Random.Range(0, phoneSounds.Length)];
                soundWhileHolding.Play();
            }
        }
        void TargetAction(Collider2D obj)
        {
            if (obj.CompareTag("PhoneHandle"))
            {
                // Stops the delayed clip from starting after the receiver has already been put
                // back.
                CancelInvoke("Sounds");
                soundPickUp.Stop();
                soundWhileHolding.Stop();
                pickController.spriteRenderer.sprite = defaultSprite;
                pickController.spriteRenderer.sortingOrder = 905;
                if (!soundPutDown.IsPlaying)
                    soundPutDown.Play();
            }
        }
    }
}
