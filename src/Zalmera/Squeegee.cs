/*
 * Squeegee behaviour: bubblesArea is enabled only while held, and each pick resets rotation to the
 * one taken at Start. Dropping on a "Squegee"-tagged collider moves it to S_ACTIVE order 0 with a
 * water sound. Any collision plays a drop sound. A click raises the squeegee bucket event that
 * SqueegeeBucket answers.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
    public class Squeegee : MonoBehaviour
    {
        public Collider2D bubblesArea;


        PickController pickController;
        Vector3 defaultRotation;
        void Start()
        {
            pickController = GetComponent<PickController>();
            pickController.TriggerAction += OnAction;
            pickController.TriggerMouseDown += HandleMouseDown;
            pickController.TriggerMouseUp += HandleMouseUp;
            // World rotation at Start; each pick restores it, undoing tilt picked up from falls.
            defaultRotation = transform.eulerAngles;
        }

        void HandleMouseDown()
        {
            bubblesArea.enabled = true;
            transform.eulerAngles = defaultRotation;
        }

        void HandleMouseUp()
        {
            bubblesArea.enabled = false;
        }

        void OnAction(Collider2D obj)
        {
            // Only the exact tag "Squegee" counts; other targets leave sorting unchanged.
            if (!obj.CompareTag("Squegee"))
                return;

            Renderer rend = GetComponent<Renderer>();
            rend.sortingLayerName = "S_ACTIVE";
            rend.sortingOrder = 0;

            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Squeegee in Water", 1, false);

        }

        void OnMouseDown()
        {
            EventManager.Instance.TriggerAnimSqueegeeBucketBullles();

        }

        /// <summary>
        /// Plays once for every collision that begins, including each bounce.
        /// </summary>
        void OnCollisionEnter2D(Collision2D coll)
        {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Squeegee Drop", 1, false);
        }

        void OnDestroy()
        {
            pickController.TriggerAction -= OnAction;
            pickController.TriggerMouseDown -= HandleMouseDown;
            pickController.TriggerMouseUp -= HandleMouseUp;
        }
    }
}
