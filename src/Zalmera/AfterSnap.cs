/*
 * At Start, subscribes to the sibling AttachToTarget's OnSnap event, and on each snap sets the
 * object's local position to positionInHand.
 */
using UnityEngine;

namespace Zalmera
{
	public class AfterSnap : MonoBehaviour
	{
		public Vector3 positionInHand;

		AttachToTarget attachToTarget;

		void Start()
		{
			if(GetComponent<AttachToTarget>() != null)
				attachToTarget = GetComponent<AttachToTarget>();

			if(attachToTarget != null)
				attachToTarget.OnSnap += HandleOnSnap;
		}

		void HandleOnSnap()
		{
			transform.localPosition = positionInHand;
		}


	}
}
