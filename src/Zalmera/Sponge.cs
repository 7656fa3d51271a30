/*
 * Sponge behaviour: bubblesArea is enabled only while the sponge is held. Dropping it on a
 * "Bucket"-tagged collider draws it just behind the bucket and plays a dip sound. A direct click
 * raises the EventManager's sponge-bucket bubbles event. The sibling PickController must be
 * present, since Start subscribes to it.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
    public class Sponge : MonoBehaviour
    {
        PickController pickController;
        public Collider2D bubblesArea;


        private void Start()
        {
            pickController = GetComponent<PickController>();
            pickController.TriggerAction += TargetAction;
            pickController.TriggerMouseDown += HandleMouseDown;
            pickController.TriggerMouseUp += HandleMouseUp;
        }

        void HandleMouseDown()
        {
            bubblesArea.enabled = true;
        }

        void HandleMouseUp()
        {
            bubblesArea.enabled = false;
        }

        void TargetAction(Collider2D col)
        {
            if (col.CompareTag("Bucket"))
            {
                // The bucket collider's parent must have a SpriteRenderer; e.g. bucket order 10
                // puts the sponge at 7, inside the bucket.
                int order = col.transform.parent.GetComponent<SpriteRenderer>().sortingOrder;
                pickController.spriteRenderer.sortingOrder = order - 3;

                SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Sponge in Bucket", 1, false);
            }
        }

        void OnMouseDown()
        {
            // Raised on each click on this collider, with no tag check.
            EventManager.Instance.TriggerOnAnimSpongeBucketBullles();
        }
        
        void OnDestroy()
        {
            pickController.TriggerAction -= TargetAction;
            pickController.TriggerMouseDown -= HandleMouseDown;
            pickController.TriggerMouseUp -= HandleMouseUp;
        }
    }
}
