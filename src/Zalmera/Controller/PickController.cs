/*
 * Makes a 2D object draggable. MouseDown, MouseDrag and MouseUp move it while it is held, and on
 * release let it fall under physics unless its base rests on an L_FREEZE collider. While dragging
 * it raycasts the L_INTERACT layer and reports hits whose tag is listed in targetTag through the
 * drag and release callbacks. It sorts its sprite by how low on screen its footing lies. Each of
 * the three methods ends by invoking its matching Trigger callback, even when disableMove skips
 * the movement, so subscribers see the updated state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Zalmera;

namespace Zalmera.Controller
{
	[RequireComponent (typeof(Rigidbody2D), typeof(BoxCollider2D))]
	public class PickController : MonoBehaviour, IPickable
	{
		/// <summary>
		/// Callbacks other components attach to: TriggerAction and TriggerActionDrag receive the
		/// hit collider, and the others fire at the end of the matching pointer method.
		/// </summary>
		internal Action<Collider2D> TriggerAction;
		internal Action<Collider2D> TriggerActionDrag;
		internal Action TriggerMouseDown;
		internal Action TriggerMouseUp;
		internal Action TriggerMouseDrag;
		/// <summary>
		/// A human gets extra components in Start, keeps its sorting layer when picked up, and is
		/// sorted again on every drag frame.
		/// </summary>
		public bool isHuman;
		public bool disableMove;
		[Tooltip("For multi target separate with comma, without spaces.")]
		public string targetTag;
		[Tooltip("Disable if manual setup is needed.")]
		public bool isParentObject = true;
		public LayerMask  interactLayers;
		public LayerMask ignoredColliders;
		public SpriteRenderer childSprite;
		public float pickupOffset = 1f;
		public Transform defaultParent;
		public bool hasGeneralPickupSound = true;

		internal SpriteRenderer  spriteRenderer;
		internal Sprite          defaultSprite;
		internal Rigidbody2D     rigidbody2D;
		internal Collider2D      collider2D;
		internal Vector2         boundsMinCenter;

		RaycastHit2D floor;
		Vector3  clickOffset;
		float    fingerOffset;

		int autoLayerOrder;
		RaycastHit2D     hitTarget;

		bool onFreezeLayer;

		void OnEnable () 
		{ 
			// Objects carrying a MoneyBill skip the collision setup on enable; Start still runs it
			// for them.
			if(GetComponent<Zalmera.Room1.MoneyBill>() == null)
			{
				IgnoredColliders(); 
			}
		}

		void Awake()
		{
			rigidbody2D         = GetComponent<Rigidbody2D>();
			collider2D          = GetComponent<Collider2D>();
			// When childSprite is assigned it replaces this object's own SpriteRenderer for
			// sorting, bounds and the default sprite.
			spriteRenderer      = childSprite ? childSprite : GetComponent<SpriteRenderer>();
			defaultSprite       = spriteRenderer.sprite;
		}

		void Start()
 		{
			// Starting kinematic keeps the object where it is placed until a release away from a
			// freeze layer; the gravity scale of 12 then makes it drop fast, and fixedAngle stops
			// it turning.
			rigidbody2D.isKinematic = true;
			rigidbody2D.fixedAngle = true;
			rigidbody2D.gravityScale = 12f;
            // Keeps the parent set in the inspector, otherwise the parent at start. MouseDown
            // reattaches the object to it, so a held object leaves whatever it had been parented
            // to.
            defaultParent = defaultParent ?? transform.parent;
            InitComponents();
			IgnoredColliders();
		}

        private void InitComponents()
        {
            if (isHuman)
            {
                gameObject.AddComponent<Zalmera.Merged.HumanInteract>();
                gameObject.AddComponent<UpdateChildsLayers>();
                gameObject.AddComponent<Zalmera.Garage.CharactersInsideCar>();
                gameObject.AddComponent<Zalmera.Roof.RoofInteractions>();
                gameObject.AddComponent<Zalmera.Merged.HoverNextScene>();
            }
        }
		
		public void MouseDown()
		{
		    if (!disableMove)
		    {
			    spriteRenderer.enabled = true;
			    if (!isHuman) spriteRenderer.sortingLayerName = "S_DRAG";
			    rigidbody2D.isKinematic = true;
			    transform.SetParent(defaultParent);
			    if (isHuman)
			    {
				    transform.localScale = Vector3.one;
				    transform.eulerAngles = Vector3.zero;
			    }
			    // The offset between object and pointer keeps the grab point under the pointer, so
			    // the object does not jump to centre on it.
			    clickOffset = (Vector2)transform.position - Utilities.MousePosition;
			    if (!isHuman) StartCoroutine("FingerOffset");
			    foreach (BoxCollider2D child in Utilities.GetChildsComponents<BoxCollider2D>(transform))
			    {
				    child.enabled = true;
			    }
			    if (hasGeneralPickupSound) SoundManager.Instance.Play(Zalmera.SoundManager.SoundType.Effect, "General Pickup Sound 1");
		    }
		    // Runs whether or not movement is disabled, so subscribers still see the press.
		    if (TriggerMouseDown != null) TriggerMouseDown.Invoke ();
		}
		
		public void MouseDrag()
		{	
			// Cleared here so dragging sorts from the downward raycast rather than the last freeze
			// placement; MouseUp sets it again.
			onFreezeLayer = false;

			if(!disableMove)
			{
				float moveX = Utilities.MousePosition.x + clickOffset.x;
				// FingerOffset raises fingerOffset toward pickupOffset, lifting the object above
				// the pointer in y.
				float moveY = Utilities.MousePosition.y + clickOffset.y + fingerOffset;
				Vector3 clampV = ClampInScreenBounds(moveX, moveY);
				transform.position = new Vector3(clampV.x, clampV.y, transform.position.z);
				if(isHuman) SetSpritesSortingOrders();

				// The hit is kept in hitTarget, which MouseUp reads as the target under the object
				// at the last drag frame.
				hitTarget = Utilities.Ray2DCustom((LayerMask.GetMask ("L_INTERACT")), transform.position);
				if (hitTarget.collider != null && targetTag != null && TriggerActionDrag != null)
				{
					// Each comma-separated tag is tested on its own, so a tag listed twice invokes
					// the callback twice.
					foreach (string target in Utilities.SplitStringComma(targetTag))
					{
						if (hitTarget.collider.CompareTag(target))
						{
							TriggerActionDrag.Invoke(hitTarget.collider);
						}
					}
				}
			}	
			if (TriggerMouseDrag != null) TriggerMouseDrag.Invoke ();
		}
		
		public void MouseUp()
		{	
			if(!disableMove)
			{
				if(isParentObject)
				{
					// This is the bottom middle of the collider: with the bounds centred at y 2
					// and a half height of 0.5 it checks y 1.5.
					Vector2 checkFreeze = (Vector2)collider2D.bounds.center - new Vector2(0f, collider2D.bounds.extents.y);
					Collider2D nextLayerCheck = Physics2D.OverlapPoint(checkFreeze, LayerMask.GetMask ("L_FREEZE"));
					// Collider2D converts to true when not null. A freeze collider under the base
					// keeps the object kinematic where it was dropped; otherwise physics takes
					// over and it falls.
					rigidbody2D.isKinematic = nextLayerCheck;
					
					onFreezeLayer = nextLayerCheck;

					if(nextLayerCheck && isHuman) SoundManager.Instance.Play(Zalmera.SoundManager.SoundType.Effect, "General - 1. Placing Person on Floor");
				}
				rigidbody2D.velocity = Vector2.zero;
				// Runs after onFreezeLayer is set above, because that flag picks which of the two
				// sorting rules applies.
				SetSpritesSortingOrders();
				// hitTarget holds whatever the most recent MouseDrag raycast found.
				if (hitTarget.collider != null && targetTag != null && TriggerAction != null)
				{
					foreach (string target in Utilities.SplitStringComma(targetTag))
					{
						if (hitTarget.collider.CompareTag(target))
						{
							TriggerAction.Invoke(hitTarget.collider);
						}
					}
				}
            }
			if (TriggerMouseUp != null) TriggerMouseUp.Invoke ();
		}

		/// <summary>
		/// Keeps the sprite wholly inside the camera's left, right, bottom and top edges by
		/// narrowing each range by half the sprite size. With the left edge at -8 and a sprite 2
		/// wide, x cannot go below -7. The z returned is 0, and the caller keeps its own z.
		/// </summary>
		Vector3 ClampInScreenBounds (float moveX, float moveY)
		{
			float halfWidth  = spriteRenderer.bounds.size.x/2;
			float halfHeight = spriteRenderer.bounds.size.y/2; 

			return new Vector3((Mathf.Clamp (moveX, 
			                                Cam2D.Instance.MiddleLeft.x+halfWidth, 
			                                Cam2D.Instance.MiddleRight.x-halfWidth)), 
			                  Mathf.Clamp (moveY, 
			                               Cam2D.Instance.BottomCenter.y+halfHeight, 
			                               Cam2D.Instance.TopCenter.y-halfHeight), 
			                   0.0f);
		}
		
		/// <summary>
		/// Draw order follows the point below the object: a ray cast down from its base onto
		/// interactLayers is used, and lower hits give higher orders, so objects nearer the bottom
		/// of the screen draw in front. A hit at viewport y 0.25 gives (1 - 0.25) * 1000 = 750, and
		/// an OverriderSortOrder on the hit collider replaces that number. On a freeze layer the
		/// object uses its own base point instead. If the ray hits nothing, the previous order
		/// stays.
		/// </summary>
		void SetSpritesSortingOrders ()
		{
			spriteRenderer.sortingLayerName =  "S_PICK";
			boundsMinCenter    = collider2D.bounds.center - new Vector3(0, collider2D.bounds.extents.y, 0);
			if(!onFreezeLayer)
			{
				RaycastHit2D nextLayerCheck = (Utilities.Ray2DCustomDown (interactLayers, boundsMinCenter));
				
				if (nextLayerCheck.collider != null)
				{
					OverriderSortOrder overrideOrder = nextLayerCheck.collider.GetComponent<OverriderSortOrder>();
                    if (overrideOrder != null) {
                        print(overrideOrder.sortOrder);
                    }
                    else {
                        print("null");
                    }
					autoLayerOrder = (overrideOrder != null) ? (overrideOrder.sortOrder) : 
							((int)((1-Camera.main.WorldToViewportPoint (nextLayerCheck.point).y) * 1000));
					spriteRenderer.sortingOrder = autoLayerOrder;
					Debug.DrawLine(boundsMinCenter, nextLayerCheck.point, Color.yellow, 1f);
					
				}
			}
			else
			{
				print("on freeze layer");
				autoLayerOrder = ((int)((1-Camera.main.WorldToViewportPoint (boundsMinCenter).y) * 1000));
				spriteRenderer.sortingOrder = autoLayerOrder;
				
				Debug.DrawLine(boundsMinCenter, boundsMinCenter, Color.yellow, 1f);
			}
			
		}
		
		/// <summary>
		/// Puts this sprite above the L_PICK objects it overlaps. It keeps the sortingOrder of the
		/// last overlapping PickController whose order is non-negative, and uses that value plus
		/// one when it is below autoLayerOrder. A collider without a PickController is logged by
		/// name and the exception is thrown again.
		/// </summary>
		void SetLayerOverlap()
		{
			int addOrderOnTop = -1;
			spriteRenderer.sortingLayerName =  "S_PICK";
			Collider2D[] hits = Physics2D.OverlapAreaAll(collider2D.bounds.min , collider2D.bounds.max, LayerMask.GetMask ("L_PICK"));
			if (hits != null)
			{
				foreach(Collider2D heldCollider in hits)
				{
					if(heldCollider.gameObject == gameObject)
					{
						continue;
					}
					try
					{
						int nextOrderCheck = heldCollider.GetComponent<PickController>().spriteRenderer.sortingOrder;
						
						if(nextOrderCheck > -1) 
						{
							addOrderOnTop = nextOrderCheck;
						}
					}
					catch (Exception e)
					{
						print(string.Format("==> No PickController on [{0}] game object.", heldCollider.name));
						throw e;
					}
				}
			}
			if (addOrderOnTop > -1 && addOrderOnTop < autoLayerOrder)
			{
				spriteRenderer.sortingOrder = addOrderOnTop + 1;
			}
		}

		public void IgnoredColliders ()
		{
			List<int> ignoredList = new List<int>();
			List<Collider2D> ignoredColliders = new List<Collider2D>();
			// Layers 0 to 7 are skipped; for each higher layer set in the ignoredColliders mask
			// its index is kept, so a mask with bit 9 set yields layer 9.
			for(int i = 8;i < 32;i++)
			{
				int layerBit = 1 << i;	
				int ignoreBit = this.ignoredColliders.value & layerBit;
				if (ignoreBit == layerBit)
				{
					ignoredList.Add((int)Math.Log(layerBit, 2));
				}
			}
			foreach(int ignoredLayer in ignoredList)
			{
				// Only active direct children of objects tagged "Colliders" are checked.
				GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Colliders");
		    	foreach(GameObject obj in gameObjects) {
					foreach (Transform child in obj.transform)
					{
						if (child.gameObject.layer == ignoredLayer 
						&& child.gameObject.activeSelf)
						{
							ignoredColliders.Add(child.gameObject.GetComponent<Collider2D>());
						}
					}
		   		}
			}
			foreach(Collider2D ignoredCol in ignoredColliders)
			{
				// Makes this object pass through each collected collider; colliders added later
				// need another call, which OnEnable and Start make.
				Physics2D.IgnoreCollision(collider2D, ignoredCol, true);
			}

		}

		/// <summary>
		/// t grows by ten times the frame time, so the lift reaches pickupOffset in about a tenth
		/// of a second; the loop ends with t just above 1, where Lerp has clamped to pickupOffset.
		/// </summary>
		IEnumerator FingerOffset()
		{
			float t = 0;
			while(t <= 1)
			{
				t += Time.deltaTime * 10;
				fingerOffset = Mathf.Lerp(0, pickupOffset,t);	
				yield return null;
			}
		}

		/// <summary>
		/// Scales between 1 and 1.1 in x and y over about a tenth of a second: true grows the
		/// object, false shrinks it back from 1.1.
		/// </summary>
		IEnumerator PickUpScale(bool state)
		{
			float t = 0;
			while(t<=1)
			{
				t += Time.deltaTime * 10;
				transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.1f, 1.1f, 1f), state ? t : 1-t);	
				yield return null;
			}
		}
	}
}
