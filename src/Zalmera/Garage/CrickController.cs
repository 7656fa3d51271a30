/*
 * Implements the car jack. The jack is dragged by its own PickController and dropped on a jack
 * position; its handle is then pumped downward, which raises the crick head and tilts the car
 * about the opposite wheel's axle. Every frame, Update sets each mounted wheel's collider from the
 * canReplace flags. It also locks the jack in place while the jack is under the car and a wheel
 * holder is empty. Picking the jack up again resets the head and the car to their starting pose. A
 * heart object is shown the first time the tilt reaches a whole 3 degrees.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Garage {
    public class CrickController : MonoBehaviour {
        public GameObject handle, car, crickHead, crickHeadMount, tireHolderLeft, 
        tireHolderRight, heart, axisLeftWheel, axisRightWheel;
        public SpriteRenderer TopMostSpriteRenderer;
        public SpriteRenderer [] BehindSpriteRenderers;
        /// <summary>
        /// Set when the jack is dropped on a position and cleared as soon as the jack is dragged
        /// again; CarController reads it to refuse the engine start.
        /// </summary>
        internal bool isUnderCar = false;

        internal PickController pickController;
        float prevAngle = 0;
        /// <summary>
        /// Each flag is true only while the jack sits on that side and the tilt is at its full
        /// value; Update copies it onto that wheel's collider.
        /// </summary>
        public bool canReplaceLeftWheel, canReplaceRightWheel;
        private bool isInHand = false;
        private bool isOnLeftSide = false;
        private bool consumedHeart = false;

        /// <summary>
        /// Captured in Start and restored by ResetCrick; the car's rotation is reset to identity
        /// rather than to a captured value.
        /// </summary>
        private Vector3 carOriginalPosition;
        AudioController[] crickSounds;

        void Start () {
			// Three variants played at random, none attached to a transform.
			crickSounds = new AudioController[3];
			crickSounds[0] =  SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Jack Car Up 1", 1, false, null);
			crickSounds[1] =  SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Jack Car Up 2", 1, false, null);
			crickSounds[2] =  SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Jack Car Up 3", 1, false, null);
            pickController = GetComponent<PickController>();
            pickController.TriggerMouseDown += HandleMouseDown;
            pickController.TriggerMouseDrag += HandleDrag;
            pickController.TriggerMouseUp += HandleMouseUp;
            pickController.TriggerAction += HandleCrickPlaced;
            handle.GetComponent<PickController>().TriggerMouseDrag += MouseDrag;
            carOriginalPosition = car.transform.position;
        }

        void Update() {
            foreach (var sR in BehindSpriteRenderers) {
                // Keeps these sprites one order behind the top sprite, even while dragging changes
                // that sprite's order.
                sR.sortingOrder = this.TopMostSpriteRenderer.sortingOrder - 1;
            }

            // Rest pose of the handle while the jack is neither carried nor placed.
            if (!isInHand && !isUnderCar)
                handle.transform.rotation = Quaternion.Euler(0, 0, 90);

            if (tireHolderLeft.transform.childCount > 0) {
                var collider2D = tireHolderLeft.transform.GetChild(0).GetComponentInChildren<BoxCollider2D>();
                if (collider2D) collider2D.enabled = canReplaceLeftWheel;
            }
            if (tireHolderRight.transform.childCount > 0) {
                var collider2D = tireHolderRight.transform.GetChild(0).GetComponentInChildren<BoxCollider2D>();
                if (collider2D) collider2D.enabled = canReplaceRightWheel;
            }

            // Movement is locked only when a wheel holder is empty and the jack is under the car;
            // in every other case it is free.
            if (tireHolderLeft.transform.childCount < 1 || tireHolderRight.transform.childCount < 1) {
                if (isUnderCar)
                    pickController.disableMove = true;
                else
                    pickController.disableMove = false;
            }
            else
                pickController.disableMove = false;
        }
        void HandleMouseUp () {
            if (pickController.disableMove) return;
            isInHand = false;
        }
        
        void HandleMouseDown () {
            if (pickController.disableMove) return;
            // Picking the jack up lowers the car back to its starting pose, so any tilt is lost.
            ResetCrick();

            // Tilted handle while the jack is carried; Update stops forcing 90 degrees because
            // isInHand is now true.
            handle.transform.rotation = Quaternion.Euler(0, 0, -30);
            isInHand = true;
        }

        void HandleDrag () {
            if (pickController.disableMove) return;
            // Any drag of the jack itself cancels its placement and the wheel access.
            isUnderCar = false;
            canReplaceLeftWheel = false;
            canReplaceRightWheel = false;
        }

        void HandleCrickPlaced (Collider2D obj) {
            isUnderCar = true;
            // Matched by exact object name, and any other target counts as the right side; a scale
            // x of -1 mirrors the jack for the left side.
            isOnLeftSide = obj.name == "Crick Position Left";
            transform.localScale = new Vector3(isOnLeftSide ? -1 : 1, 1, 1);
        }

        void MouseDrag () {
            if (isUnderCar) {
                // Only dragging with the pointer above the handle moves it.
                if (handle.transform.position.y < Utilities.MousePosition.y) {
                    // The angle is taken between the two positions as vectors from the world
                    // origin, clamped to 0..7, then remapped into the -80..-20 degree range.
                    var angle = Mathf.Clamp(Vector2.Angle(handle.transform.position, Utilities.MousePosition), 0, 7);
                    angle = Utilities.RemapInterval(angle, 0, 7, -80, -20);
                    handle.transform.rotation = Quaternion.Euler(0, 0, angle);

                    // eulerAngles.z reads in 0..360, so -20 reads 340 and -80 reads 280. A stroke
                    // counts only when the reading drops, which means the handle was pushed toward
                    // -80.
                    if (prevAngle != handle.transform.rotation.eulerAngles.z) {
                        if (car.transform.rotation.z < 20) {
                            if (prevAngle > handle.transform.rotation.eulerAngles.z) {
						        if(!isCrickSoundsPlaying()) {
                                    crickSounds[Random.Range(0, crickSounds.Length)].Play();
                                }

                                // Each counted stroke raises the head by one unit per second of
                                // frame time, held within 0.265..0.83.
                                crickHead.transform.localPosition = new Vector3(crickHead.transform.localPosition.x, Mathf.Clamp(crickHead.transform.localPosition.y + (1f * Time.deltaTime), 0.265f, 0.83f),
                                    crickHead.transform.localPosition.z);
                                // Both the mount angle and the car tilt are derived from the head
                                // height, so they stay in step with it.
                                crickHeadMount.transform.localRotation = Quaternion.Euler(0, 0,
                                    Utilities.RemapInterval(crickHead.transform.localPosition.y, 0.265f, 0.83f, 0, -29));
                                var rotation = Utilities.RemapInterval(crickHead.transform.localPosition.y, 0.265f, 0.83f, 0, 3);
                                if (isOnLeftSide) {
                                    // Rotates by the target tilt minus the current angle, so the
                                    // car lands on the target instead of accumulating rotation. On
                                    // the left side it pivots around the right wheel's axle, in
                                    // the negative direction.
                                    car.transform.RotateAround(axisRightWheel.transform.position, Vector3.forward, -rotation - car.transform.eulerAngles.z);
                                    // This is an exact comparison, so the wheel unlocks only when
                                    // the tilt value equals 3, at the head's upper limit.
                                    canReplaceLeftWheel = rotation == 3;
                                }
                                else {
                                    car.transform.RotateAround(axisLeftWheel.transform.position, Vector3.forward, rotation - car.transform.eulerAngles.z);
                                    canReplaceRightWheel = rotation == 3;
                                }
                                // The heart appears once per jack, the first time the car reaches
                                // a whole 3 degrees either way.
                                if (!consumedHeart) {
                                    // DeltaAngle turns readings such as 357 into -3, so a tilt of
                                    // 3 degrees in either direction matches.
                                    if ((int) Mathf.Abs(Mathf.DeltaAngle(0, car.transform.localRotation.eulerAngles.z)) == 3) {
                                        consumedHeart = true;
                                        heart.SetActive(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Stored on every handle drag, including ignored ones, so the next stroke is compared
            // with the latest angle.
            prevAngle = handle.transform.rotation.eulerAngles.z;
        }

        void ResetCrick () {
            crickHead.transform.localPosition = new Vector3(crickHead.transform.localPosition.x, 0.265f,
                crickHead.transform.localPosition.z);
            crickHeadMount.transform.localRotation = Quaternion.identity;
            // The position is restored too, because RotateAround moves the car around the axle as
            // well as turning it.
            car.transform.position = carOriginalPosition;
            car.transform.localRotation = Quaternion.identity;
        }

        void OnDestroy() {
            pickController.TriggerMouseDown -= HandleMouseDown;
            pickController.TriggerMouseDrag -= HandleDrag;
            pickController.TriggerMouseUp -= HandleMouseUp;
            pickController.TriggerAction -= HandleCrickPlaced;
        }


		/// <summary>
		/// True while any of the three variants is playing, so strokes do not stack sounds.
		/// </summary>
		bool isCrickSoundsPlaying() {
			return crickSounds[0].IsPlaying || crickSounds[1].IsPlaying || crickSounds[2].IsPlaying;
		}

        private void PlayRandomSound () {
        }
    }
}
