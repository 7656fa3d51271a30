/*
 * Shrinks a full-size wheel when it is picked, and plays Grow when a 0.8-scale wheel is dropped on
 * a collider whose name contains "Car". WheelMountWall and WheelMount targets change its sorting.
 * Each collision schedules the rigidbody to turn kinematic 0.8 s later, unless a new pick cancels
 * it first. Handlers are attached in Awake, and the object also needs a PickController.
 */
using System;
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera {
	[RequireComponent(typeof(AttachToTarget))]
	public class ToggleWheelSize : MonoBehaviour {

		PickController pickController;
        AttachToTarget attachToTarget;

		// Use this for initialization
		void Awake () {
			pickController = GetComponent<PickController>();
            attachToTarget = GetComponent<AttachToTarget>();
			pickController.TriggerMouseDown += MouseDown;
            pickController.TriggerAction += HandleAction;
			// Two handlers on the same event; both run on each pick.
			pickController.TriggerMouseDown += HandlePick;

		}

		void MouseDown(){
			CancelInvoke("EnableKinematic");
		}

	    void HandlePick()
        {
	        // Exact float test: only a scale of exactly 1 shrinks.
	        if (transform.localScale.x == 1)
	        {
	            GetComponent<Animator>().Play("Shrink");
	        }
	    }

		void HandleAction(Collider2D collider){
            // A target that already has a child counts as occupied, so every step below is
            // skipped, Grow included.
            if (collider.transform.childCount > 0)
				return;
            if(collider.CompareTag("WheelMountWall")){
                pickController.spriteRenderer.sortingLayerName = "S_ACTIVE";
                pickController.spriteRenderer.sortingOrder = 0;
			}
            if(collider.CompareTag("WheelMount")){
                pickController.spriteRenderer.sortingOrder = 882;
			}
            // Grows only at exactly 0.8 x scale.
            if(transform.localScale.x == .8f && collider.name.Contains("Car"))
            {
				GetComponent<Animator>().Play("Grow");
			}
		}

		void OnCollisionEnter2D(Collision2D coll){
			// Every collision adds another pending call; a pick cancels them all.
			Invoke("EnableKinematic", .8f);
		}

		void EnableKinematic()
		{
			pickController.rigidbody2D.isKinematic = true;
		}

        void OnDestroy()
        {
            pickController.TriggerMouseDown -= MouseDown;
            pickController.TriggerAction -= HandleAction;
            pickController.TriggerMouseDown -= HandlePick;
        }

    }
}
