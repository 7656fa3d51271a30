/*
 * Plays the bucket's "bubbles" animation when the squeegee bucket event fires, or when a Draggable
 * whose name contains "Squeegee" is sent home through SetInit. It returns to "default" two seconds
 * after the most recent trigger.
 */
using UnityEngine;

namespace Zalmera
{
    public class SqueegeeBucket : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            EventManager.Instance.OnAnimSqueegeeBucketBubbles += HandleOnAnimSqueegeeBucketBullles;
            EventManager.Instance.OnSetToInitDraggable += HandleOnSetToInitDraggable;
        }

        void OnDestroy()
        {
            EventManager.Instance.OnAnimSqueegeeBucketBubbles -= HandleOnAnimSqueegeeBucketBullles;
            EventManager.Instance.OnSetToInitDraggable -= HandleOnSetToInitDraggable;
        }

        void HandleOnSetToInitDraggable(Draggable item)
        {
            // Case-sensitive substring test on the object's name.
            if (item.name.Contains("Squeegee"))
                HandleOnAnimSqueegeeBucketBullles();
        }
        void HandleOnAnimSqueegeeBucketBullles()
        {
            GetComponent<Animator>().Play("bubbles");
            // Cancelling first restarts the two-second window, e.g. triggers at 0 s and 1.5 s
            // reset it at 3.5 s.
            CancelInvoke();
            Invoke("Default", 2);
        }

        void Default()
        {
            GetComponent<Animator>().Play("default");
        }
    }
}
