/*
 * Switches a dragged character to an alternative sprite and body-part layout while it is over a
 * target whose tag is in targetTag. Once its position leaves that target's bounds, the sprite and
 * layout are restored. Driver and heli seats also mark it as in a vehicle, and on release that
 * hides the hat placeholder's children. Leaving the target clears the mark and shows the hats
 * again.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
	[RequireComponent(typeof(PickController))]
	public class HumanAlternative : MonoBehaviour 
	{
		public Sprite alternativeSprite;
		public string targetTag;

		public Transform hatPlaceHolder;

		public Bodypart[] bodyPart;

		PickController pickController;

		Collider2D targetCollider;


		bool isInTheCar;

		void Start () 
		{
			pickController = GetComponent<PickController>();
			pickController.TriggerMouseDrag += MouseDrag;
			pickController.TriggerActionDrag += TargetActionDrag;
			pickController.TriggerMouseUp += HandleMouseUp;
		}

		void OnDestroy()
		{
			pickController.TriggerMouseDrag -= MouseDrag;
			pickController.TriggerActionDrag -= TargetActionDrag;
			pickController.TriggerMouseUp -= HandleMouseUp;
		}

		void TargetActionDrag(Collider2D col)
		{
			// A target that already holds a child is ignored.
			if(col.transform.childCount > 0)
				return;

			// The seat check runs before the tag match, so a seat sets isInTheCar even when its
			// tag is not in targetTag.
			if(col.gameObject.tag == "DriverSeat" || col.gameObject.tag == "HeliSeat")
				isInTheCar = true;

			if(targetTag == null)
				return;
			
			foreach(string tag in targetTag.SplitStringComma())
			{
				if(!col.CompareTag(tag))
					continue;

				UpdateCharacter(true);
				targetCollider = col;
			}
		}

		void MouseDrag()
		{
			if(targetCollider != null)
			{
				// Only the character's position is tested, so it reverts once its pivot leaves the
				// target's bounds.
				if (!targetCollider.bounds.Contains(transform.position))
					UpdateCharacter(false);
			}
		}

		void HandleMouseUp()
		{
			HatsState();
		}
		
		void UpdateCharacter(bool state)
		{
			if(state)
			{
				pickController.spriteRenderer.sprite = alternativeSprite;

				for(int i = 0; i < bodyPart.Length; i++)
				{
					// defaultPosition is captured on first use, with Vector3.zero treated as not
					// yet recorded.
					if(bodyPart[i].defaultPosition == Vector3.zero)
						bodyPart[i].defaultPosition = bodyPart[i].part.localPosition;

					// Only x and y come from newPosition; the part's z is kept.
					bodyPart[i].part.localPosition = new Vector3(bodyPart[i].newPosition.x, bodyPart[i].newPosition.y, bodyPart[i].part.localPosition.z);
				}
			}
			else
			{
				isInTheCar = false;
				pickController.spriteRenderer.sprite = pickController.defaultSprite;
				// isInTheCar is cleared first, so HatsState shows the hats again.
				HatsState();
				for(int i = 0; i < bodyPart.Length; i++)
					bodyPart[i].part.localPosition = bodyPart[i].defaultPosition;

				targetCollider = null;
			}
		}

		void HatsState()
		{
			foreach(Transform child in hatPlaceHolder)
				child.gameObject.SetActive(!isInTheCar);
			
		}

		void OnCollisionEnter2D(Collision2D coll)
		{
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "General - 1. Placing Person on Floor", 1, false, false, true, null, false);
		}
	}
}
