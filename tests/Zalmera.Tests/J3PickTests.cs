/*
 * Drives dragging props with the pointer through the game level and checks where each prop ends
 * up, covering parenting, position, sorting order and whether its rigidbody is kinematic. Each
 * test calls Rig before it builds anything, places boxes with 2D colliders on named layers and
 * tags, then runs one Host.Frame before the pointer acts. Box builds the targets and Prop builds
 * the draggable items. Press, Move and Release feed the pointer, and each waits out frames so the
 * drag and the snap can settle before the asserts.
 */
using UnityEngine;
using Xunit;
using Zalmera.Controller;
using Zalmera.Model;
using Zalmera.Utils;

namespace Zalmera.Tests
{
	public class J3PickTests : WorldTest
	{
		// The game level's camera rig (InputManager, Cam2D, ScreenManager), in the office.
		static void Rig() { Start.Declare(); Host.LoadLevel(1); Host.Frame(); EventManager.Instance.TriggerChangeScene(Scene.Ingame); }

		/// <summary>
		/// Returns the renderer so callers can set its sorting order or sorting layer.
		/// </summary>
		static SpriteRenderer Sprite(GameObject go)
		{
			var sr = go.AddComponent<SpriteRenderer>();
			sr.sprite = NewSprite();
			return sr;
		}

		/// <summary>
		/// The collider is width by 1 unit, centred on pos, so a point counts as inside when it is
		/// within width/2 across and 0.5 up or down.
		/// </summary>
		static GameObject Box(string name, string layer, Vector3 pos, float width, string tag = "Untagged")
		{
			var go = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
			go.transform.position = pos;
			go.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
			return go;
		}

		/// <summary>
		/// Props sit on L_PICK with a 1-unit box. interactLayers is set to L_INTERACT, the layer
		/// the tests put their target boxes on, and targetTag stays null unless given.
		/// </summary>
		static PickController Prop(string name, Vector3 pos, int order = 0, string targetTag = null)
		{
			var go = Box(name, "L_PICK", pos, 1);
			Sprite(go).sortingOrder = order;
			var pick = go.AddComponent<PickController>();
			pick.targetTag = targetTag;
			pick.interactLayers = LayerMask.GetMask("L_INTERACT");
			return pick;
		}

		/// <summary>
		/// The pointer is held down at the new point, then 0.2 s of frames run so the dragged prop
		/// can catch up before anything is checked.
		/// </summary>
		static void Move(Vector2 to) { Host.PointerWorld(to, true); Host.Run(0.2f); }
		// The prop is let go one unit above the pointer (its finger offset).
		static void Drop(Component prop, Vector2 at) { Press(prop.transform.position); Move(at); Release(); }

		/// <summary>
		/// Compares with a 1e-3 tolerance instead of exact equality, and the failure message shows
		/// the actual position.
		/// </summary>
		static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 1e-3f, got.ToString()); }
		static bool Kinematic(Component c) { return c.GetComponent<Rigidbody2D>().isKinematic; }
		static int Order(Component c) { return c.GetComponent<SpriteRenderer>().sortingOrder; }

		[Fact]
		public void TopmostPropFollowsThePointerAndSnapsIntoAHand()
		{
			Rig();
			var hand = Box("Hand", "L_INTERACT", new Vector2(4, 1), 1, "Hand");
			Prop("Cup", Vector2.zero, 5, "Hand");
			var donut = Prop("Donut", new Vector3(0.3f, 0, -0.1f), 7, "Hand"); // nearer: Unity's OnMouseDown goes to it
			donut.gameObject.AddComponent<AttachToTarget>();
			donut.gameObject.AddComponent<AfterSnap>().positionInHand = new Vector3(0.1f, 0.2f, 0);
			donut.gameObject.AddComponent<TagFilterController>();
			Host.Frame();

			// The point x 0.1 is inside both boxes: the Cup spans -0.5 to 0.5 and the Donut spans
			// -0.2 to 0.8. The press therefore picks between two overlapping props.
			Press(new Vector2(0.1f, 0));
			Assert.Equal("S_DRAG", donut.GetComponent<SpriteRenderer>().sortingLayerName);
			// While a prop is held, the hand target is moved to z -1. Once the prop is released it
			// returns to 0, as checked below.
			Assert.Equal(-1, hand.transform.position.z);
			Move(new Vector2(3.8f, 0));
			// The expected point is the hand's x 4 and y 1, not the pointer at 3.8 plus the
			// one-unit offset, and it keeps the donut's own z of -0.1.
			Near(new Vector3(4, 1, -0.1f), donut.transform.position);
			Release();
			Assert.Equal(0, hand.transform.position.z);
			// The snap runs over time, so 0.4 s passes before the parent, the AfterSnap local
			// position and the kinematic body are checked.
			Host.Run(0.4f);
			Assert.Same(hand.transform, donut.transform.parent);
			Near(new Vector3(0.1f, 0.2f, 0), donut.transform.localPosition);
			Assert.True(Kinematic(donut));
		}

		[Fact]
		public void OnlyAFreeTargetWithAListedTagNotIgnoredTakesTheProp()
		{
			Rig();
			// Table's tag is not in either prop's targetTag. Seat is listed for the cup, but the
			// cup's ignoreSnap names it.
			Box("Table", "L_INTERACT", new Vector2(-2, 2), 1, "Table");
			Box("Seat", "L_INTERACT", new Vector2(2, 2), 1, "Seat");
			var hand = Box("Hand", "L_INTERACT", new Vector2(5, 2), 1, "Hand");
			var ring = Prop("Ring", new Vector2(-5, -2), 0, "Hand");
			var cup = Prop("Cup", Vector2.zero, 0, "Hand,Seat");
			cup.gameObject.AddComponent<AttachToTarget>().ignoreSnap = "Seat";
			ring.gameObject.AddComponent<AttachToTarget>();
			Host.Frame();

			// With the one-unit offset, a release at y 1 leaves the cup at y 2, over the Table at
			// x -2 and then over the Seat at x 2.
			foreach (var x in new[] { -2f, 2f })
			{
				Drop(cup, new Vector2(x, 1));
				// Neither target parents the cup or makes it kinematic.
				Assert.Null(cup.transform.parent);
				Assert.False(Kinematic(cup));
			}
			// The ring lands at (5, 2) over the hand and snaps there, so the hand is now occupied.
			Drop(ring, new Vector2(5, 1));
			Host.Run(0.4f);
			Assert.Same(hand.transform, ring.transform.parent);
			// The cup lists Hand too, but the hand already holds the ring, so the cup stays free.
			Drop(cup, new Vector2(5, 1));
			Assert.Null(cup.transform.parent);
		}

		[Fact]
		public void ReleasedPropKeepsInViewSortsByTheFloorAndStaysOnAFreezeLayer()
		{
			Rig();
			// The floor spans x -10 to 10 at y -3.05.
			Box("Floor", "L_INTERACT", new Vector2(0, -3.05f), 20);
			// The rug's OverriderSortOrder of 42 is the order a prop dropped onto it is expected
			// to take.
			Box("Rug", "L_INTERACT", new Vector2(-6, -2), 2).AddComponent<OverriderSortOrder>().sortOrder = 42;
			// The shelf sits on L_FREEZE rather than L_INTERACT.
			Box("Shelf", "L_FREEZE", new Vector2(6, 2), 2);
			var cup = Prop("Cup", Vector2.zero);
			// UpdateChildsLayers is what the asserts below check for: the Steam child follows the
			// cup's sorting layer and order.
			cup.gameObject.AddComponent<UpdateChildsLayers>();
			var steam = new GameObject("Steam");
			steam.transform.SetParent(cup.transform);
			var steamSprite = Sprite(steam);
			Host.Frame();

			Press(Vector2.zero);
			// The target (-8.8, 4.8) is beyond the view's corner. The asserted position is clamped
			// 0.5 inside the camera's left and top edges.
			Move(new Vector2(-8.8f, 4.8f));
			Assert.Equal("S_DRAG", steamSprite.sortingLayerName);
			Near(new Vector3(Cam2D.Instance.MiddleLeft.x + 0.5f, Cam2D.Instance.TopCenter.y - 0.5f, 0), cup.transform.position);
			Release();
			Assert.False(Kinematic(cup));
			// After release the cup and its Steam child are both expected at order 755.
			Assert.Equal(755, Order(cup));
			Assert.Equal(755, steamSprite.sortingOrder);

			Drop(cup, new Vector2(-6, -1));
			Assert.Equal(42, Order(cup));
			// The pointer at y 1.225 plus the one-unit offset puts the cup at y 2.225, inside the
			// shelf's band from 1.5 to 2.5. There it turns kinematic and takes order 327.
			Drop(cup, new Vector2(6, 1.225f));
			Assert.True(Kinematic(cup));
			Assert.Equal(327, Order(cup));
		}

		[Fact]
		public void ClickableTakesPressAndReleaseOnlyWhenNoPropCoversIt()
		{
			Rig();
			// The arrow's 2-unit box spans x -6 to -4, and a click on it is meant to switch to the
			// Roof scene.
			Box("Arrow", "L_CLICK", new Vector2(-5, 3), 2).AddComponent<ButtonScene>().sceneName = Scene.Roof;
			// The cap spans x -6 to -5, so it covers the left half of the arrow.
			Prop("Cap", new Vector2(-5.5f, 3));
			Host.Frame();

			// The press and release at x -5.5 land on both the cap and the arrow, and the scene
			// does not change.
			Press(new Vector2(-5.5f, 3));
			Release();
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			// x -4.2 is inside the arrow only. The press alone leaves the scene as it was, and the
			// switch happens on release.
			Press(new Vector2(-4.2f, 3));
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			Release();
			Assert.Equal(Scene.Roof, ScreenManager.currentScene);
		}

		[Fact]
		public void TyreGoesBackToItsPlaceOrOntoTheHolderWhenReleasedInItsArea()
		{
			Rig();
			var car = new GameObject("Car");
			car.transform.position = new Vector3(2, 0, 0);
			// Box sets the world position before SetParent, so each part keeps that world position
			// under the car at (2, 0).
			GameObject Part(string name, Vector3 pos)
			{
				var go = Box(name, "Default", pos, 1);
				go.transform.SetParent(car.transform);
				Sprite(go).sortingLayerName = "S_ACTIVE";
				return go;
			}
			Sprite(car).sortingLayerName = "S_ACTIVE";
			var tire = Part("Tire", new Vector2(1, -1));
			tire.AddComponent<Rigidbody2D>();
			// hiddenColliders is given an empty array rather than left null.
			tire.AddComponent<Draggable>().hiddenColliders = new GameObject[0]; // as Unity serializes it
			var tireCollider = tire.GetComponent<Collider2D>();
			// Each TriggerArea lists only the tyre as its target. IsHolder tells the rack apart
			// from the tyre's own place on the wheel.
			Collider2D Area(Vector3 pos, bool holder)
			{
				var area = Part("Area", pos).AddComponent<TriggerArea>();
				area.IsHolder = holder;
				area.targets = new[] { tire.transform };
				return area.GetComponent<Collider2D>();
			}
			var wheel = Area(new Vector2(1, -1.6f), false);
			var rack = Area(new Vector2(6, -2), true);
			rack.gameObject.AddComponent<TireHolder>().scale = 0.8f;
			var shelf = Box("Shelf", "Default", new Vector2(4, 3), 1);
			Sprite(shelf);
			// 355° is 5° back from upright, so the short way to upright goes up towards 360 and
			// not down through 180.
			tire.transform.eulerAngles = new Vector3(0, 0, 355);
			Host.Frame();

			// Tilted a little back, the tyre turns upright the short way while dragged.
			Press(new Vector2(1, -1));
			Move(new Vector2(3, 2));
			// During the drag the angle stays between 355 and 360, so it never swings the long way
			// round.
			Assert.InRange(tire.transform.eulerAngles.z, 355, 360);
			// A trigger entered while the tyre is still held does not reparent it.
			Host.Contact("OnTriggerEnter2D", tireCollider, wheel);
			Assert.Null(tire.transform.parent);
			Release();
			// On release the tyre's body is not kinematic.
			Assert.False(Kinematic(tire.transform));
			// This trigger contact comes after release, while the tyre is loose.
			Host.Contact("OnTriggerEnter2D", tireCollider, wheel);
			// A trigger passed while it eases back does not take it.
			Host.Frame();
			// The shelf contact arrives after the wheel trigger, and the tyre still ends on the
			// car.
			Host.Contact("OnTriggerEnter2D", tireCollider, shelf.GetComponent<Collider2D>());
			Host.Run(0.2f);
			// After 0.2 s the tyre is back under the car at its starting world point (1, -1).
			Assert.Same(car.transform, tire.transform.parent);
			Near(new Vector3(1, -1, 0), tire.transform.position);

			// The tyre leaves the wheel area before it is dragged to the rack.
			Host.Contact("OnTriggerExit2D", tireCollider, wheel);
			Drop(tire.transform, new Vector2(6, 0));
			// The rack gets both an enter and a stay contact before time runs.
			Host.Contact("OnTriggerEnter2D", tireCollider, rack);
			Host.Contact("OnTriggerStay2D", tireCollider, rack);
			Host.Run(0.2f);
			Assert.True(Kinematic(tire.transform));
			// Once on the holder, the tyre is kinematic at the rack's centre (6, -2) and scaled to
			// TireHolder's 0.8.
			Near(new Vector3(6, -2, 0), tire.transform.position);
			Near(Vector3.one * 0.8f, tire.transform.localScale);
		}
	}
}
