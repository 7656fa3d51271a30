/*
 * Lets a donut be eaten bite by bite while it is held at a mouth. On each drag event it looks for
 * a Mouth-tagged collider within radius 1 on the given layer. While one is found, lifetime drops
 * by the frame time, and each time its whole part reaches a new value the next frame sprite and
 * bite sound are shown. When lifetime reaches zero, it plays a final sound and deactivates the
 * object.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room2
{
    [RequireComponent(typeof(PickController))]
    public class Donut : MonoBehaviour
    {
        public LayerMask layer;
        public Sprite[] frames;
        public string[] eatSounds;

        PickController pickController;
        bool nearMouth, isEaten;
        /// <summary>
        /// Seconds of contact with a mouth before the donut is gone.
        /// </summary>
        float lifetime = 4;

        AudioController[] sounds = new AudioController[5];
        /// <summary>
        /// The next bite index expected. It starts at 1 so that frame 0 stays on until the first
        /// bite.
        /// </summary>
        int counter = 1;

        void Start()
        {
            pickController = this.GetComponent<PickController>();
            pickController.TriggerMouseDrag += Drag;
            for (int i = 0; i < eatSounds.Length; i++)
            {
                sounds[i] = SoundManager.Instance.Init(SoundManager.SoundType.Effect, eatSounds[i], 1.0f);
            }

        }
        void Drag()
        {
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(this.transform.position, 1.0f, layer);

            foreach (Collider2D item in hitColliders)
            {
                if (item.CompareTag("Mouth"))
                {
                    isEaten = true;
                    lifetime -= Time.deltaTime * 1f;

                    if (lifetime <= 0)
                    {
                        // The last bite reuses the fourth eat sound.
                        if (!sounds[3].IsPlaying)
                            sounds[3].Play();
                        gameObject.SetActive(false);

                    }
                    else
                    {
                        // Worked example with five frames: at lifetime 3.5 this gives 4 - 3 = 1,
                        // which matches counter 1, so frame 1 and sound 0 play. At 2.5 it gives 2.
                        // The counter check makes each bite fire only once.
                        int numberSound = (frames.Length - 1) - ((int)lifetime);
                        if (numberSound == counter)
                        {
                            counter++;
                            if (!sounds[numberSound - 1].IsPlaying)
                                sounds[numberSound - 1].Play();
                                
                            pickController.spriteRenderer.sprite = frames[numberSound];
                        }


                    }
                    // Returns after the first Mouth hit so that two mouths in range do not drain
                    // lifetime twice in a frame.
                    return;
                    
                }
            }
          
        }
        void Test()
        {
        }
        void OnDisable()
        {
            pickController.TriggerMouseDrag -= Drag;
            
        }
    }
}
