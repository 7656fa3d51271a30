/*
 * Restacks the bucket's sprites relative to the sprite held by its PickController each time that
 * controller reports a drag or a mouse release. Each restack copies the picked sprite's sorting
 * layer and derives every other order from its sorting order. This lets the back, contents and
 * bubble sprites follow the bucket between layers while it is carried.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera {
    [RequireComponent(typeof(PickController))]
    public class BucketLayers : MonoBehaviour {
        public SpriteRenderer bucketBack;
        public SpriteRenderer bubblesOne;
        public SpriteRenderer bubblesTwo;
        /// <summary>
        /// Every SpriteRenderer under this transform gets the contents order, including one on the
        /// transform itself if there is one.
        /// </summary>
        public Transform      bucketArea;

        private PickController pickController;

        void Start() {
            // The PickController's spriteRenderer must already be set before the first drag or
            // release arrives; OnDestroy removes both handlers.
            pickController = GetComponent<PickController>();
            pickController.TriggerMouseUp   += MouseUp;
            pickController.TriggerMouseDrag += MouseDrag;
        }

        void MouseDrag() {
            UpdateLayers();
        }

        void MouseUp() {
            UpdateLayers();
        }

        void UpdateLayers() {
            // Everything is ordered below the picked sprite, which keeps its order in front: back =
            // order, contents +1, bubbles +2 and +3, front +4. So repeated drag events do not raise
            // the stack.
            int    order = pickController.spriteRenderer.sortingOrder - 4;
            string layer = pickController.spriteRenderer.sortingLayerName;

            // Example: a picked order of 10 gives the back 6, the contents 7 and the bubbles 8 and
            // 9.
            bucketBack.sortingLayerName = layer;
            bucketBack.sortingOrder     = order;

            foreach(SpriteRenderer renderer in bucketArea.GetComponentsInChildren<SpriteRenderer>()) {
                renderer.sortingLayerName = layer;
                renderer.sortingOrder     = order+1;
            }

            bubblesOne.sortingLayerName     = layer;
            bubblesOne.sortingOrder         = order+2;

            bubblesTwo.sortingLayerName     = layer;
            bubblesTwo.sortingOrder         = order+3;
        }

        void OnDestroy() {
            pickController.TriggerMouseUp   -= MouseUp;
            pickController.TriggerMouseDrag -= MouseDrag;
        }
    }
}
