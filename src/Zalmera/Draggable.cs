/*
 * Lets a sprite prop be picked up with the mouse, dragged with physics off, dropped under physics,
 * and later eased back to a home pose. OnMouseDown detaches it from its parent, makes the
 * rigidbody kinematic, moves it to the "Dragging" sorting layer and hides hiddenColliders.
 * OnMouseDrag then follows the cursor, and OnMouseUp hands the body back to physics. SetInit
 * records the current pose and sets needInitialization, after which LateUpdate blends toward
 * initPos/initRot over about ten frames. While idle, entering a trigger reparents the prop onto
 * that trigger's object.
 */
using UnityEngine;

namespace Zalmera
{
    public class Draggable : MonoBehaviour
    {
        [HideInInspector]
        public float offsetPivotPoint = 0;
        [HideInInspector]
        public float dragRotation = 0;
        [HideInInspector]
        public GameObject[] hiddenColliders;


        /// <summary>
        /// Fetched in Start and used by every mouse handler and SetLayer, so the object needs a
        /// Rigidbody2D and a SpriteRenderer.
        /// </summary>
        Rigidbody2D rigidbody;
        SpriteRenderer sr;
        string dragLayerName = "Dragging";

        /// <summary>
        /// Home pose in local space, taken in Start relative to the starting parent;
        /// SetInit(Vector3) replaces initPos.
        /// </summary>
        Vector3 initPos;
        Vector3 initRot;
        bool isDragging;
        bool resetSortingLayer;
        float distToGround;
        Transform parent;

        /// <summary>
        /// Ease-back state: cPos/cRot hold the pose at the SetInit call, and cTime runs from 0 to 1
        /// across the blend.
        /// </summary>
        bool needInitialization;
        Vector3 cPos;
        Vector3 cRot;
        float cTime;

        void Start()
        {
            initPos = transform.localPosition;
            initRot = transform.localEulerAngles;
            rigidbody = GetComponent<Rigidbody2D>();
            sr = GetComponent<SpriteRenderer>();
            parent = transform.parent;
        }

        void OnMouseDown()
        {
            // With no parent, position and rotation are world values, and the old parent's
            // transform no longer moves or scales the prop.
            transform.parent = null;
            isDragging = true;
			// Kinematic, so gravity and collisions do not fight the position the cursor sets each
			// frame.
			rigidbody.isKinematic = true;
            rigidbody.WakeUp();
            SetLayer(dragLayerName);
            HideHiddenColliders(true);
        }

        void OnMouseDrag()
        {
            // offsetPivotPoint shifts only x, so the prop hangs that far sideways from the cursor;
            // z is forced to 0.
            Vector3 pos = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - offsetPivotPoint, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            transform.position = pos;
            // Each call covers 10% of the remaining angle toward dragRotation, the short way round,
            // instead of snapping to it.
            transform.eulerAngles = new Vector3(0, 0, Mathf.LerpAngle(transform.eulerAngles.z, dragRotation, 0.1f));
            // Resets scale every drag frame, undoing any scale a holder such as TireHolder
            // applied.
            transform.localScale = Vector3.one;
        }

        void OnMouseUp()
        {
            resetSortingLayer = true;
            isDragging = false;
			rigidbody.isKinematic = false;
            rigidbody.WakeUp();
        }

        void LateUpdate()
        {
            if (needInitialization)
            {
                // Adds 0.1 per frame; the clamp makes cTime land exactly on 1, so the equality
                // test below can end the blend after about ten frames.
                cTime = Mathf.Clamp(cTime + 0.1f, 0, 1);
                // Blends local position, so the target is relative to whatever parent SetInit left
                // in place.
                transform.localPosition = Vector3.Lerp(cPos, initPos, cTime);
                // LerpAngle on z takes the short way, e.g. from 350° to 10° it passes through 0°
                // rather than 180°.
                transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(cRot.z, initRot.z, cTime));
                if (cTime == 1)
                    needInitialization = false;
            }
        }

        /// <summary>
        /// Sends the prop back to its starting parent and pose. The parent is restored before cPos
        /// is read, so cPos and initPos are in the same local space. The body stays kinematic after
        /// the blend.
        /// </summary>
        public void SetInit()
        {
            rigidbody.isKinematic = true;
            rigidbody.WakeUp();
            transform.parent = parent;
            HideHiddenColliders(false);

            EventManager.Instance.TriggerSetToInitDraggable(this);

            // Unlike the overload, this needs the starting parent to have a SpriteRenderer.
            SetLayer(parent.GetComponent<SpriteRenderer>().sortingLayerName);
            cTime = 0;
            cPos = transform.localPosition;
            cRot = transform.localEulerAngles;
            needInitialization = true;
        }

        /// <summary>
        /// Keeps the current parent and blends to pos in that parent's space. pos permanently
        /// replaces initPos, so later SetInit() calls aim at it too.
        /// </summary>
        public void SetInit(Vector3 pos)
        {
            rigidbody.isKinematic = true;
            rigidbody.WakeUp();
            HideHiddenColliders(false);
            EventManager.Instance.TriggerSetToInitDraggable(this);

            if (parent.GetComponent<SpriteRenderer>() != null)
                SetLayer(parent.GetComponent<SpriteRenderer>().sortingLayerName);

            cTime = 0;
            initPos = pos;
            cPos = transform.localPosition;
            cRot = transform.localEulerAngles;
            needInitialization = true;
        }

        public void SetLayer(string layerName)
        {
            sr.sortingLayerName = layerName; 
            // Iterating a Transform visits only direct children, so grandchildren keep their
            // layer.
            foreach (Transform child in transform)
            {
                if (child.GetComponent<SpriteRenderer>() != null)
                    child.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            }
        }

        /// <summary>
        /// true deactivates every listed object and false reactivates them; hiddenColliders must
        /// not be null.
        /// </summary>
        public void HideHiddenColliders(bool state)
        {
            var n = hiddenColliders.Length;
            for (var i = 0; i < n; i++)
                hiddenColliders[i].SetActive(!state);
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            // A trigger captures the prop only after release. Passing over triggers while dragging
            // or easing back to its place changes nothing. The trigger's object must have a
            // SpriteRenderer.
            if (!isDragging && !needInitialization)
            {
                transform.parent = coll.transform;
                HideHiddenColliders(false);
                SetLayer(coll.transform.GetComponent<SpriteRenderer>().sortingLayerName);
            }
        }
    }
}
