/*
 * Snaps a hat onto the target collider it is dropped on. On the PickController action event it
 * makes the body kinematic, parents itself to the collider's parent and starts SnapHat, which
 * moves it onto the collider's position in about a third of a second. Any earlier snap is stopped
 * first so that two coroutines never fight over the position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera.Room1
{
    [RequireComponent(typeof(Controller.PickController))]
    public class PoliceHat : MonoBehaviour
    {
        Controller.PickController pickController;
        void Start()
        {
            pickController = GetComponent<Controller.PickController>();
            pickController.TriggerAction += TargetAction;
        }
        void TargetAction(Collider2D collider)
        {
            // Kinematic mode keeps gravity and collisions from pulling the hat off while it
            // follows its new parent.
            pickController.rigidbody2D.isKinematic = true;
            StopAllCoroutines();
            transform.SetParent(collider.transform.parent);          
            StartCoroutine("SnapHat", collider);
        }
        IEnumerator SnapHat(Collider2D collider)
        {
            float t = 0;
            Vector3 defaultPosition = transform.position;
            while (t <= 1)
            {
                // At 3 per second, t passes 1 after roughly 0.33 s; Lerp clamps t to 1, so the
                // last step lands exactly on the target.
                t += Time.deltaTime * 3;
                transform.position = Vector3.Lerp(defaultPosition, collider.transform.position, t);
                yield return null;
            }
        }
        void OnDestroy()
        {
            pickController.TriggerAction -= TargetAction;
        }
    }
}
