/*
 * Drives a fish: it swims left and right inside its tank's box, stops while held, and joins or
 * leaves the fish table through EventManager. Its handlers hang on PickController's callbacks.
 * MouseUp runs TriggerAction before TriggerMouseUp, so a drop on the table sets onTable before
 * HandleMouseRelease, which then leaves the fish where the table put it. Swimming starts from
 * StartSwin, and isFree pauses it without stopping the coroutine.
 */
using Zalmera.Controller;
using UnityEngine;

namespace Zalmera
{
	[RequireComponent(typeof(PickController))]
	public class FishBehaviour : MonoBehaviour 
	{
		const float fishScale = .5f;

		[Range(0, 42)]
		public int animationID;

		internal bool isFree;
		internal bool onTable;
		
		internal int fishID;

		PickController pickController;
		bool isGoingRight;
		Bounds tankBounds;

		float speed;
	
		void Start () 
		{
			GetComponent<Animator>().Play("fish_" + animationID);

			isGoingRight = Random.Range(0, 2) == 0;
			speed = Random.Range(.3f, 1f);

			pickController = GetComponent<PickController>();
			pickController.TriggerMouseDown += HandleMouseDown;
			pickController.TriggerMouseUp += HandleMouseRelease;
			pickController.TriggerAction += OnTargetAction;

			// Zero keeps the fish under the pointer instead of lifting it.
			pickController.pickupOffset = 0f;

			transform.localScale = new Vector3(fishScale, fishScale, fishScale);

			// The tank bounds are read once from the parent's BoxCollider2D, so the fish must
			// start as a child of its tank.
			tankBounds = transform.parent.GetComponent<BoxCollider2D>().bounds;

			HandleMouseRelease();

			isFree = true;
		}

		public void StartSwin()
		{
			StopAllCoroutines();
			StartCoroutine("Swim");
		}

		void HandleMouseDown()
		{
			isFree = false;
			if(onTable)
			{
				// FishTableController's handler then moves the fish to the tank list and restarts
				// Swim.
				EventManager.Instance.TriggerFishTable(pickController, false);
				onTable = false;
			}
		}

		void OnTargetAction(Collider2D collider)
		{
			if(collider.CompareTag("FishTable"))
			{
				onTable = true;
				isFree = false;
				EventManager.Instance.TriggerFishTable(pickController, true);
			}
		}

		public void HandleMouseRelease()
		{
			if(onTable) return;
			pickController.rigidbody2D.isKinematic = true;
			if(tankBounds.Contains(transform.position) == false)
			{
				// A fish released outside the tank reappears at a random point inside it.
				transform.position = new Vector3(Random.Range(tankBounds.min.x, tankBounds.max.x), Random.Range(tankBounds.min.y, tankBounds.max.y), transform.position.z);
			}
			isFree = true;
		}

		System.Collections.IEnumerator Swim()
		{
			while(true)
			{
				if(isFree)
				{
					// The bounds are truncated to integers, so a min of -4.7 becomes -4 and the
					// fish turns just inside the box. Clamp returns the bound exactly, which the
					// equality test below relies on.
					float nextX = Mathf.Clamp(transform.position.x + (isGoingRight ? speed : -speed) * Time.deltaTime, (int)tankBounds.min.x, (int)tankBounds.max.x);
					transform.position = new Vector3(nextX, transform.position.y, transform.position.z);

					float direction = isGoingRight ? -fishScale : fishScale;
					// Animation 22 uses the opposite flip.
					if(animationID == 22) direction = -direction;
					transform.localScale = new Vector3(direction, fishScale, fishScale);

					if(transform.position.x == (int)tankBounds.min.x || transform.position.x == (int)tankBounds.max.x)
					{
						isGoingRight = !isGoingRight;
					}
				}

				yield return null;
			}
		}


		private void OnDestroy()
		{
			pickController.TriggerMouseDown -= HandleMouseDown;
			pickController.TriggerMouseUp -= HandleMouseRelease;
			pickController.TriggerAction -= OnTargetAction;
		}
	}
}
