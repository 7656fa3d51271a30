/*
 * Handles a folder dragged from a back-desk stack and filed into the cabinet. On the first pickup
 * of a folder, it may leave a hidden copy at the start position and counts the pickup in
 * DataManager. It then marks itself as a clone. At four pickups the stack object is hidden, and a
 * later target action shows the hidden heart. While the folder is held, the drawer colliders are
 * off and the drop area is on; they swap back 0.2 s after release.
 */
using UnityEngine;
using Zalmera.Controller;
using Zalmera.Model;

namespace Zalmera.Room1
{
	[RequireComponent(typeof(PickController))]
	public class BackFolder : MonoBehaviour 
	{
		public GameObject folders;
		public GameObject hiddenHeart;

		public Transform foldersParent;
		public Sprite folderPickup;
		public Sprite folderDropTable;
		public GameObject officeDesk;
		public CabinetController cabinet;
		public BoxCollider2D dropArea;
		public GameObject[] cabinetDrawer;

		Vector2 colliderSize;
		Vector2 colliderOffset;
		BoxCollider2D coll;

		internal bool isClone;
		PickController pickController;
		Vector3 defaultPosition;
		
		void Awake()
		{
			defaultPosition = transform.position;
		}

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
			// Restores the collider size and offset captured at Start, since PlaceObject resizes
			// and rescales the folder.
			coll.size = colliderSize;
			coll.offset = colliderOffset;
			transform.localScale = Vector3.one;
			
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Folder Pick Up", 1, false, false, true, null, false);

			SetCabinetDrawers(false);
			GetComponent<PolygonCollider2D>().enabled = true;

			pickController.spriteRenderer.sprite = pickController.defaultSprite;

			if(isClone)
				return;

			// With a count of 3, one more copy is still made; the count then reaches 4 and folders
			// is hidden.
			if(DataManager.Instance.BackDeskFolders < 4)
			{
				GameObject folderClone = Instantiate(gameObject, defaultPosition, Quaternion.identity);

				if(folderClone)
				{	
					folderClone.transform.SetParent(foldersParent);
					folderClone.GetComponent<SpriteRenderer>().enabled = false;
					folderClone.name = name;
				}
			}

			DataManager.Instance.BackDeskFolders++;
			// The flag and the new name make later pickups of this same folder skip copying and
			// counting.
			isClone = true;
			name += "(Clone)";

			if(DataManager.Instance.BackDeskFolders != 4)
				return;
			
			folders.SetActive(false);
		}

		void MouseUp()
		{
			pickController.spriteRenderer.sprite = folderPickup;
			// The delay leaves the drop area active a moment longer before the drawers take clicks
			// again.
			Invoke("DelayCabinetState", 0.2f);
		}

		void TargetAction(Collider2D collider)
		{
			print (cabinet.isDrawerOpen);
			if(cabinet.isDrawerOpen && collider.tag == "Cabinet")
			{
				bool isSufficient = cabinet.HandlePlaceFolder();

				SetCabinetDrawers(true);
				// Placement runs after 0.01 s through Invoke, which also disables the polygon
				// collider and restores the default sprite.
				Invoke("WaitUntilMouseIsUp", 0.01f);
			}

			// Checked on every target action, so the heart appears on any action once the count is
			// 4.
			if(DataManager.Instance.BackDeskFolders == 4)
			{
				hiddenHeart.SetActive(true);
			}
		}
		
		void DelayCabinetState() 
		{
			SetCabinetDrawers(true);
		}

		void SetCabinetDrawers(bool state)
		{
			dropArea.enabled = !state;
			foreach (var i in cabinetDrawer) 
				i.GetComponent<BoxCollider2D>().enabled = state;
		}
		
		void OnCollisionEnter2D(Collision2D coll)
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect,  "Folder Drop", 1, false, false, true, null, false);

			// Any collision plays the drop sound; only the office desk switches to the table
			// sprite.
			if(coll.gameObject == officeDesk)
				pickController.spriteRenderer.sprite = folderDropTable;
		}

		void WaitUntilMouseIsUp()
		{
			GetComponent<PolygonCollider2D>().enabled = false;
			pickController.spriteRenderer.sprite = pickController.defaultSprite;
		
			cabinet.PlaceObject(transform);
		}
	}
}
