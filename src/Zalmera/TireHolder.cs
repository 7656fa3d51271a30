/*
 * While any collider stays in this trigger, scales the item recorded by the sibling TriggerArea to
 * a uniform scale each physics step.
 */
using UnityEngine;

namespace Zalmera
{
    public class TireHolder : MonoBehaviour
    {
        public float scale;
        TriggerArea area;

        // Use this for initialization
        void Start()
        {
            area = GetComponent<TriggerArea>();
        }

        void OnTriggerStay2D(Collider2D coll)
        {
            // Scales all three axes, e.g. scale 0.8 gives (0.8, 0.8, 0.8); dragging resets it to
            // one.
            if (area.item != null)
                area.item.localScale = Vector3.one * scale;

        }

    }
}
