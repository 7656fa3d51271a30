/*
 * Drives the bucket's Animator from EventManager events: a sponge event or a sponge draggable sent
 * back to its start plays "bubbles", then reverts to "default" after two seconds. A boolean event
 * chooses between the "water" and "default" clips. Any 2D collision plays a metal sound. The
 * handlers are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera {
    [RequireComponent(typeof(PickController))]
    public class Bucket : MonoBehaviour {
  
        void Start() {
            EventManager.Instance.OnAnimSpongeBucketBubbles += HandleOnAnimSpongeBucketBullles;
            EventManager.Instance.OnSetToInitDraggable      += HandleOnSetToInitDraggable;
            EventManager.Instance.OnAnimWaterBucketBubbles  += HandleOnAnimWaterBucketBubbles;
        }
        
        void OnDestroy() {
            EventManager.Instance.OnAnimSpongeBucketBubbles -= HandleOnAnimSpongeBucketBullles;
            EventManager.Instance.OnSetToInitDraggable      -= HandleOnSetToInitDraggable;
            EventManager.Instance.OnAnimWaterBucketBubbles  -= HandleOnAnimWaterBucketBubbles;
        }

        void OnCollisionEnter2D(Collision2D coll) {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Metal Bucket", 1, false, false, true);
        }

        void HandleOnSetToInitDraggable(Draggable item) {
            // Only items whose name contains "Sponge" start the bubbles; any other draggable is
            // ignored.
            if(item.name.Contains("Sponge")) {
                HandleOnAnimSpongeBucketBullles();
            }
        }

        void HandleOnAnimSpongeBucketBullles() {
            GetComponent<Animator>().Play("bubbles");
            // Invoke looks the method up by name, so renaming Default would break the timed
            // revert.
            Invoke("Default", 2f);
        }

        void HandleOnAnimWaterBucketBubbles(bool state) {
            GetComponent<Animator>().Play(state ? "water" : "default");
        }

        void Default() {
            GetComponent<Animator>().Play("default");
        }

    }
}
