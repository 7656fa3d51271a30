/*
 * Pushes a dropped object out from behind a roof panel. PickController's TriggerAction flags the
 * object as behind a panel and remembers the first panel collider it meets. It also resets scale
 * on a heli seat. A later collision with the ground or floor collider starts a sideways slide to
 * the panel edge on the object's side. Each mouse down clears the flag and stops a running slide.
 */
using UnityEngine;

using System.Collections;

using Zalmera.Controller;

namespace Zalmera.Roof
{
	[RequireComponent(typeof(PickController))]
	public class RoofInteractions : MonoBehaviour 
	{
		PickController pickController;

		bool isBehindPanel;
		Collider2D targetCollider2D;
		
		void Start () 
		{
			pickController = GetComponent<PickController>();
			pickController.TriggerMouseDown += MouseDown;
			pickController.TriggerAction += OnTargetAction;
		}

		void MouseDown()
		{
			isBehindPanel = false;
			StopAllCoroutines();
		}

		void OnTargetAction(Collider2D collider)
		{
			if(collider.CompareTag("BehindPanel"))
			{
				isBehindPanel = true;
				// Only the first BehindPanel collider is kept, and MouseDown does not reset it.
				if(targetCollider2D == null)
					targetCollider2D = collider;
			}

			if(collider.CompareTag("HeliSeat"))
			{
				transform.localScale = Vector3.one;
			}
		}		
		
		void OnCollisionEnter2D(Collision2D coll)
		{
			if(targetCollider2D != null && isBehindPanel)
			{
				if(coll.collider.name == "GroundCollider" ||
				   coll.collider.name == "FloorCollider")
					StartCoroutine("MoveFromBehind");
			}
		}

		IEnumerator MoveFromBehind()
		{
			float t = 0;
			float leftX = targetCollider2D.bounds.min.x;
			float rightX = targetCollider2D.bounds.max.x;
			float cacheX = transform.position.x;

			// Mathf.Sign gives 1 for zero, so an object at the panel centre slides to the right
			// edge. At x 2 with the centre at 3, the sign is -1 and it goes left.
			float sign = Mathf.Sign(transform.position.x - targetCollider2D.transform.position.x);

			while(t <= 1)
			{
				// Twice the frame time ends the slide in about half a second; only x changes.
				t += Time.deltaTime * 2;
				float newX = Mathf.Lerp(cacheX, sign <= 0? leftX: rightX , t);
				transform.position = new Vector3(newX, transform.position.y, transform.position.z);
				yield return null;
			}
		}

		void OnDestroy()
		{
			pickController.TriggerMouseDown -= MouseDown;
			pickController.TriggerAction -= OnTargetAction;
		}


	}
}
