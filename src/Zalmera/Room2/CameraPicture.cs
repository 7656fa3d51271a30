/*
 * Keeps a printed photo in place once it is dropped on a Pictures-tagged target. On the
 * PickController action event with that tag it makes the rigidbody kinematic and ignores every
 * other tag.
 */
using Zalmera.Controller;
using UnityEngine;

namespace Zalmera.Room2
{
    [RequireComponent(typeof(PickController))]
    public class CameraPicture : MonoBehaviour
    {
        PickController pickController;
        void Start()
        {
            pickController = this.GetComponent<PickController>();
            pickController.TriggerAction += HandleTargetAction;
        }
        void HandleTargetAction(Collider2D collider)
        {
            if (!collider.CompareTag("Pictures"))
                return;

            pickController.rigidbody2D.isKinematic = true;
        }
    }
}
