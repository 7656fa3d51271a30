/*
 * Keeps child sprites drawn with the same sorting layer and order as the picked object's sprite.
 * The children are gathered on press and updated on press, on release, and on each drag frame for
 * humans; the list is emptied on release. PickController invokes these callbacks after its own
 * sorting changes, so the copied values are current.
 */
using Zalmera.Controller;
using System;
using UnityEngine;

namespace Zalmera
{
	[RequireComponent(typeof(PickController))]
	public class UpdateChildsLayers : MonoBehaviour 
	{
        PickController pickController;

        SpriteRenderer[] childs;
		System.Collections.Generic.List<SpriteRenderer> childsOfGameobject = new System.Collections.Generic.List<SpriteRenderer>();

		void Start () 
		{
            pickController = GetComponent<PickController>();
            pickController.TriggerMouseDown += MouseDown;
			pickController.TriggerMouseUp += MouseUp;
			pickController.TriggerMouseDrag += MouseDrag;
		}

		public void MouseDown () 
		{
			// The list is rebuilt on each press, so children added since the last pick are
			// included.
			childsOfGameobject = Utilities.GetChildsComponents<SpriteRenderer>(transform);
			SetChildsLayer ();
		}

		void MouseDrag () 
		{
			if(pickController.isHuman)
			{
				SetChildsLayer ();
			}
		}

		void MouseUp () 
		{
			SetChildsLayer ();
			childsOfGameobject.Clear();
		}

	   void SetChildsLayer () 
	   {
		   // The list starts empty and MouseUp empties it, so a drag or release arriving without a
		   // press sees zero children and returns here.
		   if(childsOfGameobject.Count < 1) return;
		   foreach (SpriteRenderer child in childsOfGameobject)
           {
				child.sortingLayerName = pickController.spriteRenderer.sortingLayerName;
				child.sortingOrder = pickController.spriteRenderer.sortingOrder;
		   }
	   }

       private void OnDestroy()
        {
            pickController.TriggerMouseDown -= MouseDown;
            pickController.TriggerMouseUp -= MouseUp;
            pickController.TriggerMouseDrag -= MouseDrag;
        }
    } 
}
