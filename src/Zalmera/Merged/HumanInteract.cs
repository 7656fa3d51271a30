/*
 * Sets up a character for picking and seating. Start appends default comma-separated tag lists to
 * the sibling PickController, HumanAlternative and AttachToTarget. OnUpdateLayers then picks a
 * sorting layer and order for the seat or place the character lands in, keyed by that collider's
 * tag.
 */
using UnityEngine;
using Zalmera.Room1;
using Zalmera.Controller;

namespace Zalmera.Merged
{
    [RequireComponent(typeof(AttachToTarget))]
    [RequireComponent(typeof(PickController))]
    [RequireComponent(typeof(HumanAlternative))]
    public class HumanInteract : MonoBehaviour, IUpdateLayer
    {

        /// <summary>
        /// pickTags are targets the character can be dropped on; haTags go to HumanAlternative;
        /// ingoreSnap lists tags where AttachToTarget skips snapping.
        /// </summary>
        private const string pickTags = "DriverSeat,OfficeChair,PrisonCell,ThiefPicture,HeliSeat,BehindPanel,NextScene,DriverSeatFront";
        private const string haTags = "DriverSeat,OfficeChair,HeliSeat,DriverSeatFront";
        private const string ingoreSnap = "BehindPanel,NextScene";

        private PickController pickController;

        private HumanAlternative humanAlternative;

        private AttachToTarget attachToTarget;

        // Use this for initialization
        void Start()
        {
            // Each list is appended with a comma only when the field already holds text, e.g.
            // "Car" becomes "Car,DriverSeat,…", while empty takes the list as is.
            pickController = GetComponent<PickController>();
            humanAlternative = GetComponent<HumanAlternative>();
            attachToTarget = GetComponent<AttachToTarget>();

            // add defaults to targetTags
            pickController.targetTag += string.IsNullOrEmpty(pickController.targetTag) ? pickTags : "," + pickTags;

            // add defaults to hatargetTags
            humanAlternative.targetTag += string.IsNullOrEmpty(humanAlternative.targetTag) ? haTags : "," + haTags;

            // add defaults to ignoresnap
            attachToTarget.ignoreSnap += string.IsNullOrEmpty(attachToTarget.ignoreSnap) ? ingoreSnap : "," + ingoreSnap;

        }

        public void OnUpdateLayers(Collider2D col)
        {
            // Tags with no case leave the renderer untouched. Seat orders differ so placement
            // matches depth, e.g. DriverSeatFront at 872 draws above DriverSeat at 870.
            switch (col.tag)
            {
                case "OfficeChair":
                    pickController.spriteRenderer.sortingLayerName = "S_PICK";
                    pickController.spriteRenderer.sortingOrder = 2;
                    break;
                case "DriverSeat":
                    pickController.spriteRenderer.sortingLayerName = "S_PICK";
                    pickController.spriteRenderer.sortingOrder = 870;
                    break;
                case "DriverSeatFront":
                    pickController.spriteRenderer.sortingLayerName = "S_PICK";
                    pickController.spriteRenderer.sortingOrder = 872;
                    break;
                case "PrisonCell":
                    // Offset from the pivot down to the collider's bottom edge, e.g. pivot y 2 and
                    // bounds min y 1.5 give (0, -0.5, 0).
                    GetComponent<AttachToTarget>().bottomOffset = new Vector3(0, pickController.collider2D.bounds.min.y - transform.position.y, 0);
                    pickController.spriteRenderer.sortingLayerName = "S_ACTIVE";
                    pickController.spriteRenderer.sortingOrder = 0;
                    break;
                case "HeliSeat":
                    pickController.spriteRenderer.sortingLayerName = "S_PICK";
                    pickController.spriteRenderer.sortingOrder = 560;
                    break;
            }
        }
    }
}
