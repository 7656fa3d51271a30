/*
 * Plays the wand's "anim" state when AttachToTarget reports a snap and its "default" state when
 * the wand is clicked. It subscribes to both in Start and removes both handlers on destroy.
 */
using UnityEngine;

namespace Zalmera
{
    public class TrafficWand : MonoBehaviour
    {
        void Start()
        {
            GetComponent<AttachToTarget>().OnSnap += this.PlayAnim;
            GetComponent<Controller.PickController>().TriggerMouseDown += HandleMouseDown;

        }
        void OnDestroy()
        {
            GetComponent<AttachToTarget>().OnSnap -= this.PlayAnim;
            GetComponent<Controller.PickController>().TriggerMouseDown -= HandleMouseDown;
        }
        void PlayAnim()
        {
            GetComponent<Animator>().Play("anim");           
        }
        void HandleMouseDown()
        {
            GetComponent<Animator>().Play("default");
        }
    }
}
