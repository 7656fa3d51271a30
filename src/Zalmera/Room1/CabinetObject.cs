/*
 * Lets a dragged object be stored in the cabinet. While the object is held, the drop area is
 * enabled and its collider and scale are restored. A Cabinet-tagged target with a drawer open
 * hands it to CabinetController.PlaceObject.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
	public class CabinetObject : MonoBehaviour 
	{
		public BoxCollider2D dropArea;
		public CabinetController cabinet;

		PickController pickController;
		Vector2 colliderSize;
		Vector2 colliderOffset;
		BoxCollider2D coll;

		void Start()
		{
			coll = GetComponent<BoxCollider2D>();

			colliderSize = coll.size;
			colliderOffset = coll.offset;

			pickController = GetComponent<PickController>();

			pickController.TriggerMouseDown += HandleMouseDown;
			pickController.TriggerMouseUp += HandleMouseUp;
			pickController.TriggerAction += HandleTargetAction;	
		}

		void OnDestroy()
		{
			pickController.TriggerMouseDown -= HandleMouseDown;
			pickController.TriggerMouseUp -= HandleMouseUp;
			pickController.TriggerAction -= HandleTargetAction;	
		}

		void HandleMouseDown()
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Put on Wig", 1, false, false, true, null, false);

			dropArea.enabled = true;
			// Undoes the collider size, offset and scale that PlaceObject applied if the object
			// was in a drawer.
			coll.size = colliderSize;
			coll.offset = colliderOffset;
			transform.localScale = Vector3.one;
		}

		void HandleMouseUp()
		{
			// Releasing disables the drop area at once, unlike the 0.2 s delay in DeskPaper and
			// BackFolder.
			dropArea.enabled = false;
		}

		void HandleTargetAction(Collider2D collider)
		{
			if(collider.tag == "Cabinet" && cabinet.isDrawerOpen)
			{
				cabinet.PlaceObject(transform);
			}
		}
	}
}
