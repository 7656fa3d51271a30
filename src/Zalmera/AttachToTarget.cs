/*
 * Reacts when PickController reports that a picked object touched a target collider. The object's
 * Rigidbody2D is made kinematic and the object is parented to the target. Unless disableSnap is
 * set, it is then snapped into place. A non-zero positionInHand places it at once, with a rotation
 * chosen by hand. Otherwise it lerps onto the target and then raises OnSnap.
 */
using UnityEngine;

using System.Collections;

using Zalmera.Controller;

namespace Zalmera
{
	[RequireComponent(typeof(PickController))]
	public class AttachToTarget : MonoBehaviour 
	{
		[Header("In hand")]
		public Vector3 positionInHand;
		public Vector3 rotationInRightHand;
		public Vector3 rotationInLeftHand;

		public bool disableSnap;
		public bool disableChildCount;
		public string ignoreSnap;

		public System.Action OnSnap;

		PickController pickController;

		internal Vector3 bottomOffset;

		void Start () 
		{
			pickController = GetComponent<PickController>();
			pickController.TriggerAction += TargetAction;
		}

		void TargetAction(Collider2D col)
		{
			// A target that already holds a child is skipped, so it keeps one object, unless
			// disableChildCount is set.
			if(col.transform.childCount > 0 && !disableChildCount)
				return;

			if(pickController.isHuman)
			{
				bottomOffset = Vector3.zero;
				if(GetComponent<IUpdateLayer>() != null)
					GetComponent<IUpdateLayer>().OnUpdateLayers(col);
			}

			// ignoreSnap is a comma-separated tag list. A target with any listed tag is ignored
			// before any parenting.
			if(!string.IsNullOrEmpty(ignoreSnap))
			{
				foreach(string tag in ignoreSnap.SplitStringComma())
				{
					if(tag == col.tag)
						return;
				}
			}

			// Parenting happens even when disableSnap is set; only the snap is skipped.
			pickController.GetComponent<Rigidbody2D>().isKinematic = true;
			transform.SetParent(col.transform);

			if(disableSnap)
				return;

			UpdateChildsLayers updateLayers = col.transform.GetComponentInParent<UpdateChildsLayers>();
			if(updateLayers != null)
				updateLayers.MouseDown();
				
			// Stopping earlier coroutines keeps a lerp toward a previous target from fighting this
			// one.
			StopAllCoroutines();
			StartCoroutine("SnapObject", col);
		}

		IEnumerator SnapObject(Collider2D col)
		{
			// The fixed-pose branch never raises OnSnap; only the lerp branch does.
			if(positionInHand != Vector3.zero)
			{
				transform.position = col.transform.position - bottomOffset;
				transform.localPosition = positionInHand;

				if(col.name == "LeftHand")
					transform.eulerAngles = rotationInLeftHand;
				else if (col.name == "RightHand")
					transform.eulerAngles = rotationInRightHand;
			}
			else
			{
				float t = 0;
				Vector3 defaultPosition = transform.position;
				while(t <= 1)
				{
					// t grows by three times the frame time, so the lerp lasts about a third of a
					// second. Lerp clamps t if the last step passes 1.
					t += Time.deltaTime * 3;
					transform.position = Vector3.Lerp(defaultPosition, col.transform.position - bottomOffset, t);
					yield return null;
				}

				if(OnSnap != null)
					OnSnap();

			}
		}

		void OnDestroy()
		{
			pickController.TriggerAction -= TargetAction;
		}
	}
}
