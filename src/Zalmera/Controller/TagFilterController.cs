/*
 * While this object is pressed, every object carrying one of its PickController's comma-separated
 * target tags moves one unit toward negative z, and on release moves one unit back. Targets are
 * looked up again on each event. This uses Unity's own mouse messages rather than PickController's
 * callbacks.
 */
using UnityEngine;

namespace Zalmera.Controller
{
    public class TagFilterController : MonoBehaviour {

        private string TagName;
        private GameObject[] TaggedColliders;
        private string[] tags;
        private Vector3 OffsetVector;

        void Start () {

            char[] delimiterChars = {','};
            TagName = transform.GetComponent<PickController>().targetTag;
            // The tags are read once in Start, so later changes to targetTag are not seen.
            tags = TagName.Split(delimiterChars);
            OffsetVector = new Vector3(0,0,-1);

        }

        void OnMouseDown()
        {
            foreach (string tag in tags)
            {
                TaggedColliders = GameObject.FindGameObjectsWithTag(tag);
                foreach(GameObject child in TaggedColliders)
                {
                    Transform childTransform = child.transform;
                    childTransform.position = childTransform.position + OffsetVector ; 
                }
            }
        }

        void OnMouseUp()
        {
            foreach (string tag in tags)
            {
                TaggedColliders = GameObject.FindGameObjectsWithTag(tag);
                foreach(GameObject child in TaggedColliders)
                {
                    Transform childTransform = child.transform;
                    childTransform.position = childTransform.position - OffsetVector ; 
                }
            }
        }
	
	}
}
