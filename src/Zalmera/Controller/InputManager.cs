/*
 * Turns single-pointer input into picking, clicking, heart collection and camera scrolling. A
 * press picks the PickController with the highest sortingOrder; failing that, it sends MouseDown
 * to a clickable and collects an unmasked heart. Holding drags the picked item, with edge
 * scrolling, or scrolls the screen when the press hit nothing on pickLayer, recording each delta
 * in the inertia queue. Release ends the pick and click and raises the drop event. topMost,
 * clickedObject and hits persist from press to release. On frames with no button activity, the
 * recorded deltas keep feeding a reduced scroll for inertia.
 */
using UnityEngine;

namespace Zalmera.Controller
{
	using Utils;

	[RequireComponent(typeof(Cam2D))]
	public class InputManager : MonoBehaviour {

		public static InputManager Instance;
		public LayerMask pickLayer;
		public LayerMask heartsLayer;
		public LayerMask heartsMaskLayer;
		public LayerMask clickLayer;
		public bool updateOnMoveOnly = false;

		ScreenManager _screenManager;
		IPickable[] pickables;
		RaycastHit2D[] hits;

		Vector2 currentPosition,
		deltaPosition,
		lastPosition,
		lastCameraPosition;

		IPickable topMost;
		IClickable clickedObject;

		public bool doNotSlide = false;
		FixedScrollQueue scrollInertiaHistory = new FixedScrollQueue(15);

		float translateSpeed = 10f;

		void Awake ()
		{
			Instance = this;
			_screenManager = GetComponent<ScreenManager> ();
			// With multi-touch off, only one pointer drives the press, hold and release state.
			Input.multiTouchEnabled = false;
		}

		public Vector3 GetMousePosition { get { return  Camera.main.ScreenToWorldPoint(Input.mousePosition); } }

		// Update is called once per frame
		void Update () {

			// In the idle branch, the camera's own movement since the last idle frame is fed back
			// into the history. Only a new press clears that history, so the inertia keeps running
			// on these values until then.
			if(!Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) {
				Vector3 delta = lastCameraPosition - (Vector2)transform.position;
				if(scrollInertiaHistory.HasScrollHistory()) {
					float avg = scrollInertiaHistory.AverageInertia();
					Vector3 fakeDeltaVec = new Vector3(avg, 0, 0);

					// this slows down the inertia scrolliing
					fakeDeltaVec.x /= 5;


					if(_screenManager != null) {
						_screenManager.TryScroll(fakeDeltaVec);
					}
					scrollInertiaHistory.EnqueueFloat(delta.x);
				}

				lastCameraPosition = transform.position;
			}

			if(Input.GetMouseButtonDown(0)) {
				scrollInertiaHistory.Clear();

				lastPosition = Input.mousePosition;
				// Starting below any real sortingOrder lets the first hit always win. On a tie,
				// the earlier hit is kept.
				float maxSortingOrder = -1 * int.MaxValue;
				hits = Utilities.Ray2DAll (pickLayer);
				foreach(var hit in hits) {
					// Every collider on pickLayer is assumed to carry a PickController with a
					// spriteRenderer.
					var p = hit.collider.GetComponent<PickController>();
					var sr = p.spriteRenderer;
					if(sr.sortingOrder > maxSortingOrder) {
						maxSortingOrder = sr.sortingOrder;
						topMost = p;
					}
				}

				if(topMost != null) {
					topMost.MouseDown();
					// A successful pick ends the press handling, so no click or heart collection
					// happens on the same press.
					return;
				}

				var h = Utilities.Ray2D (clickLayer);
				if(h.collider != null) {
					clickedObject = h.collider.GetComponent<IClickable>();
				}

				if(clickedObject != null) {
					clickedObject.MouseDown();
				}

				var heartMask = Utilities.Ray2D (heartsMaskLayer);
				// A heart-mask collider under the pointer blocks heart collection, but the click
				// above has already been sent.
				if(heartMask.collider != null) { return; }

				var heart = Utilities.Ray2D (heartsLayer);
				if(heart.collider != null) {
					heart.collider.GetComponent<Zalmera.Heart>().Collect();
				}
			}
			else if(Input.GetMouseButton(0)) {
				if (doNotSlide) {
					return;
				}
				currentPosition = Input.mousePosition;
				// tolerance is the drag distance in world space and drives scrolling, while
				// deltaPosition stays in screen pixels.
				Vector3 tolerance = Camera.main.ScreenToWorldPoint (currentPosition) - Camera.main.ScreenToWorldPoint (lastPosition);


				deltaPosition = currentPosition - lastPosition;
				lastPosition = currentPosition;


				// With updateOnMoveOnly set, MouseDrag is skipped on frames where the pointer did
				// not move.
				var updateDragOn = updateOnMoveOnly ? deltaPosition != Vector2.zero : true;
				if(topMost != null && updateDragOn ) {
					topMost.MouseDrag();
				}

				// hits comes from the press, so the screen scrolls only when that press found
				// nothing on pickLayer.
				if(hits.Length == 0) {
					if(_screenManager != null) {
						_screenManager.TryScroll(tolerance);
					}
					scrollInertiaHistory.EnqueueFloat(tolerance.x);
				}
				if (topMost != null) {
					// While an item is dragged within 8% of the right edge or 10% of the left
					// edge, the screen scrolls at translateSpeed units per second; for example, 10
					// × 0.016 s gives 0.16 per frame.
					if (Camera.main.WorldToViewportPoint (Utilities.MousePosition).x > 0.92f) {
						if(_screenManager != null) {
							_screenManager.TryScroll( -Vector3.right * Time.deltaTime * translateSpeed );
						}
					} else if (Camera.main.WorldToViewportPoint (Utilities.MousePosition).x < 0.1f) {
						if(_screenManager != null) {
							_screenManager.TryScroll( Vector3.right * Time.deltaTime * translateSpeed );
						}
					}
				}
			}
			else if(Input.GetMouseButtonUp(0)) {
				lastCameraPosition = transform.position;
				if(topMost != null) {
					topMost.MouseUp();
					// The cast requires the picked IPickable to be a MonoBehaviour; the drop event
					// receives its GameObject.
					EventManager.Instance.TriggerDropGameObject (((MonoBehaviour)topMost).gameObject);
					topMost = null;
				}

				if(clickedObject != null) {
					clickedObject.MouseUp();
					clickedObject = null;
				}

				lastPosition = Vector2.zero;
			}
		}

		void OnDestroy () {
			// Leaving the scene resets the shared DataManager flags.
			Model.DataManager.Instance.ResetFlags ();
		}
	}
}
