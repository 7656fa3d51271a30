/*
 * Hands out paper cups from a stack and lets them be drunk from. The first click on a cup leaves
 * an invisible copy at its start position under waterMachine, and the cup is marked so it never
 * copies again. isBeingDragged follows drag and release so that TurnWater can tell whether the cup
 * is held. When a filled cup reaches a Mouth-tagged collider, EmptyCup runs half a second later,
 * playing the drink sound and restoring the empty sprite.
 */
using Zalmera.Controller;
using UnityEngine;

namespace Zalmera.Room2
{
    [RequireComponent(typeof(PickController))]
    public class WaterCup : MonoBehaviour
    {
        public Transform waterMachine;
        /// <summary>
        /// Read by TurnWater when filling ends, to decide whether to send the cup back to its
        /// default parent.
        /// </summary>
        public bool isBeingDragged;
        internal bool isClone;

        PickController pickController;
        Vector3 defaultPosition;
        /// <summary>
        /// The cup's starting sprite, which serves both as the empty look and as the test for
        /// whether the cup holds water.
        /// </summary>
        Sprite emptyCup;
        AudioController drinkSound;
        void Awake()
        {
            // Captured in Awake, before any move, so the copy spawns where the cup first sat.
            defaultPosition = this.transform.position;
        }
        void Start()
        {
            drinkSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Drinking from Container");
            pickController = this.GetComponent<PickController>();
            emptyCup = pickController.spriteRenderer.sprite;
            pickController.TriggerMouseDown += MouseDown;
            pickController.TriggerActionDrag += TargetActionDrag;
            pickController.TriggerMouseUp += MouseUp;
            pickController.TriggerMouseDrag += MouseDrag;
        }
        void MouseDown()
        {
            DuplicateCup();
        }
        void MouseDrag()
        {
            isBeingDragged = true;
        }
        void TargetActionDrag(Collider2D obj)
        {
            if (obj.CompareTag("Mouth"))
            {
                // Skips cups that still show the empty sprite, so only a cup that TurnWater has
                // filled can be drunk.
                if (!drinkSound.IsPlaying && pickController.spriteRenderer.sprite != emptyCup)
                {
                    Invoke("EmptyCup", 0.5f);

                }
            }
        }
        void MouseUp()
        {
            isBeingDragged = false;
        }
        void EmptyCup()
        {
            // Guards the sound because several delayed calls can queue while the cup stays at the
            // mouth.
            if (!drinkSound.IsPlaying)
                drinkSound.Play();
            pickController.spriteRenderer.sprite = emptyCup;
        }
        void DuplicateCup()
        {
            if (isClone)
                return;

            var clone = Instantiate(this.gameObject, defaultPosition, Quaternion.identity);
            if (clone)
            {
                clone.transform.SetParent(waterMachine);
                clone.GetComponent<SpriteRenderer>().enabled = false;
                // Keeps the original name in place of the "(Clone)" suffix that Instantiate adds.
                clone.name = this.name;

            }
            // Set after copying, so the copy is made before this cup marks itself.
            isClone = true;

        }
        void OnDestroy()
        {
            pickController.TriggerMouseDown -= MouseDown;
            pickController.TriggerActionDrag -= TargetActionDrag;
        }
    }
}
