/*
 * Handles a paper dragged from the desk into the cabinet. Pickup hides the desk paper sprite and
 * restores the collider and scale. It also turns off the drawer colliders in favour of the drop
 * area. Release shows the pickup sprite and re-enables the drawers after 0.2 s. A Cabinet target
 * with a drawer open places the paper, and places it again 0.01 s later.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
	[RequireComponent(typeof(PickController))]
	public class DeskPaper : MonoBehaviour 
	{
		public CabinetController cabinet;
		public SpriteRenderer paper;
		public Sprite folderPickup;
		public Sprite folderDropTable;
		public GameObject officeDesk;
		public BoxCollider2D dropArea;
		public GameObject[] cabinetDrawer;

		Vector2 colliderSize;
		Vector2 colliderOffset;
		BoxCollider2D coll;

		PickController pickController;

		void Start()
		{
			coll = GetComponent<BoxCollider2D>();

			colliderSize = coll.size;
			colliderOffset = coll.offset;

			pickController = GetComponent<PickController>();

			pickController.TriggerMouseDown += MouseDown;
			pickController.TriggerMouseUp += MouseUp;
			pickController.TriggerAction += TargetAction;	
		}

		void MouseDown()
		{
			GetComponent<PolygonCollider2D>().enabled = true;
			coll.size = colliderSize;
			coll.offset = colliderOffset;
			transform.localScale = Vector3.one;
			
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Folder Pick Up", 1, false, false, true, null, false);

			SetCabinetDrawers(false);
			// The separate paper renderer on the desk stays hidden from the first pickup onward.
			paper.enabled = false;
			pickController.spriteRenderer.sprite = pickController.defaultSprite;
		}

		void MouseUp()
		{
			pickController.spriteRenderer.sprite = folderPickup;
			Invoke("DelayCabinetState", 0.2f);
		}

		void TargetAction(Collider2D collider)
		{
			if(collider.tag == "Cabinet" && cabinet.isDrawerOpen)
			{
				// PlaceObject runs here and again in WaitUntilMouseIsUp, after the polygon
				// collider is disabled and the default sprite restored.
				cabinet.PlaceObject(transform);
				Invoke("WaitUntilMouseIsUp", 0.01f);
			}
		}

		void OnCollisionEnter2D(Collision2D coll)
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Folder Drop", 1, false, false, true, null, false);

			// Any collision plays the drop sound; only the office desk switches to the table
			// sprite.
			if(coll.gameObject == officeDesk)
				pickController.spriteRenderer.sprite = folderDropTable;
		}

		void DelayCabinetState() 
		{
			SetCabinetDrawers(true);
		}

		void SetCabinetDrawers(bool state)
		{
			// The drop area and drawer colliders are always opposite. Drawer clicks, which need
			// these colliders, work only when nothing is held.
			dropArea.enabled = !state;
			foreach (var i in cabinetDrawer) 
				i.GetComponent<BoxCollider2D>().enabled = state;
		}

		void WaitUntilMouseIsUp()
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			pickController.spriteRenderer.sprite = pickController.defaultSprite;
		
			cabinet.PlaceObject(transform);
		}

		void OnDestroy()
		{
			pickController.TriggerMouseDown -= MouseDown;
			pickController.TriggerMouseUp -= MouseUp;
			pickController.TriggerAction -= TargetAction;	
		}
	}
}
