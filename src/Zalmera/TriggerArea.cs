/*
 * Drop zone holding one item at a time. When a collider enters while the left button is up, the
 * first target whose name is a case-insensitive substring of the collider's name is taken. That
 * target is reparented to this area's parent and sent home with Draggable.SetInit. Holders send it
 * to this area's local position instead. Exit clears item only when it belongs to the recorded
 * target.
 */
using System;
using UnityEngine;

namespace Zalmera {
	public class TriggerArea : MonoBehaviour 
	{
		public bool IsHolder;
		public Transform item;
		public Transform[] targets;

		bool IsAreaEmpty;

		void OnTriggerEnter2D(Collider2D coll)
		{
            // Entering while still dragging is ignored, so capture happens only after release.
            if (Input.GetMouseButton(0))
                return;

            foreach (Transform t in targets)
			{
                // E.g. target "Wheel" matches collider "wheel_front"; nothing is taken while item
                // is set.
                if(coll.name.ToLower().Contains(t.name.ToLower()) && item == null){
					// Reparenting first makes the area's localPosition, passed to
					// SetInit(Vector3), a point in the item's own parent space, so it eases onto
					// this spot.
					t.parent = transform.parent;
					if(!IsHolder)
						t.GetComponent<Draggable>().SetInit();
                    else{
						t.GetComponent<Draggable>().SetInit(transform.localPosition);
					}
					this.item = t;
					IsAreaEmpty = true;
					break;
				}
			}
		}

		void OnTriggerExit2D(Collider2D coll)
		{
			foreach (Transform t in targets)
			{
                // A matching collider that is not the recorded item leaves item set.
                if(coll.name.ToLower().Contains(t.name.ToLower()) && item == t){
					IsAreaEmpty = false;
					this.item = null;
					break;
				}
			}
		}
	}
}
