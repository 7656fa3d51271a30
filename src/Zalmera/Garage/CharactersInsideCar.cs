/*
 * When its PickController reports a drop on a collider tagged DriverSeat or DriverSeatFront, it
 * fires the EventManager place-inside-car event with true; drops on other targets are ignored.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Garage {
	[RequireComponent(typeof (PickController))]
	public class CharactersInsideCar : MonoBehaviour {
		private PickController pickController;

		void Start () {
			pickController = GetComponent<PickController>();
			pickController.TriggerAction += OnTargetAction;
		}
		
		void OnTargetAction (Collider2D collider) {
			if(collider.CompareTag("DriverSeat") || collider.CompareTag("DriverSeatFront")) {
				EventManager.Instance.TriggerPlaceInsideCar(true);
			}
		}
	}
}
