/*
 * Moves to another scene when a picked object rests over a collider tagged "NextScene" for one
 * second. PickController's drag-target event starts a one-second coroutine, and inArea stops
 * repeated reports from restarting it. Leaving the collider's bounds while dragging, or releasing
 * the mouse, cancels the wait. The scene name comes from a ButtonScene on the collider's parent.
 */
using System;
using System.Collections;
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Merged
{
    [RequireComponent(typeof(PickController))]
    public class HoverNextScene : MonoBehaviour
    {
        private PickController pickController;
        private bool inArea;
        private Collider2D nextSceneCollider;

        void Start()
        {
            pickController = GetComponent<PickController>();
            pickController.TriggerMouseUp += HandleMouseUp;
            pickController.TriggerMouseDrag += HandleMouseDrag;
            pickController.TriggerActionDrag += HandleTargetActionDrag;

        }

        void HandleMouseDrag()
        {
            if (inArea && nextSceneCollider != null)
            {
                // Tests only the object's pivot point against the zone bounds, not its whole
                // collider.
                if (!nextSceneCollider.bounds.Contains((Vector2)transform.position))
                {
                    StopAllCoroutines();
                    inArea = false;
                }
            }
        }

        void HandleTargetActionDrag(Collider2D collider)
        {
            // Ignores other tags, and repeat reports while the timer already runs.
            if (!collider.CompareTag("NextScene") || inArea)
                return;



            nextSceneCollider = collider;
            StopAllCoroutines();
            StartCoroutine("NextScene", collider);
            inArea = true;
        }

        void HandleMouseUp()
        {
            StopAllCoroutines();
            inArea = false;
        }

        IEnumerator NextScene(Collider2D collider)
        {
            yield return new WaitForSeconds(1);
            // The NextScene collider's parent must carry a ButtonScene.
            EventManager.Instance.TriggerChangeScene(collider.transform.parent.GetComponent<ButtonScene>().sceneName);
        }

        void OnDestroy()
        {
            pickController.TriggerMouseUp -= HandleMouseUp;
            pickController.TriggerMouseDrag -= HandleMouseDrag;
            pickController.TriggerActionDrag -= HandleTargetActionDrag;
        }
    }
}
