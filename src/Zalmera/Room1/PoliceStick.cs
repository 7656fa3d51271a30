/*
 * Lays the stick flat when it is dropped on a target and stands it upright when grabbed. A
 * mouse-down clears its local rotation, and the PickController action event sets the local Z angle
 * to -90 degrees while keeping X and Y.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
    [RequireComponent(typeof(PickController))]
    public class PoliceStick : MonoBehaviour
    {
        PickController pickController;
        void Start()
        {
            pickController = this.GetComponent<PickController>();
            pickController.TriggerAction += OnTargetAction;
            pickController.TriggerMouseDown += MouseDown;
        }
        void MouseDown()
        {
            transform.localEulerAngles = Vector3.zero;
        }
        void OnTargetAction(Collider2D obj)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -90f);   
        }
    }
}
