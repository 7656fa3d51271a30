/*
 * Clicking an occupied seat turns off this collider and turns on the BoxCollider2Ds under
 * seatPlaceHolder, so the seated character can be picked instead.
 */
using UnityEngine;
using Zalmera;

namespace Zalmera.Garage {
	public class TakeCharacterOut : MonoBehaviour {

		public Transform seatPlaceHolder;

		// Use this for initialization
		void Start () {
		}
		
		public void OnMouseDown(){
			// An empty seat ignores the click and keeps its collider.
			if(seatPlaceHolder.childCount < 1)
				return;
			GetComponent<BoxCollider2D>().enabled = false;


			foreach(BoxCollider2D childCollider in Utilities.GetChildsComponents<BoxCollider2D>(seatPlaceHolder)){
				childCollider.enabled = true;
			}
		}
	}
}
