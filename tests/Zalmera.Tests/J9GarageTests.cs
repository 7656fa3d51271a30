/*
 * Tests for the garage: the car, its door and seat, the gate, the jack that lifts the car to free
 * a tyre, the siren, the cleaning buckets and the fan. Garage builds the scene around a car at
 * (50, 0) and wires the car's controller to the gate, tyre holders, jack and door. The tests then
 * act only through pointer input and game time. They read state back through animator states and
 * bools, collider enabled flags and the sources playing on the sound manager.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zalmera.Controller;
using Zalmera.Garage;
using Zalmera.Model;

namespace Zalmera.Tests
{
	public class J9GarageTests : WorldTest
	{
		Transform garage, holderL, holderR, seat;
		GameObject car, gate;
		CrickController crick;
		DoorController door;

		/// <summary>
		/// Holds only the sources playing when the property is read.
		/// </summary>
		static AudioSource[] Sounds { get { return SoundManager.Instance.GetComponents<AudioSource>().Where(s => s.isPlaying).ToArray(); } }
		/// <summary>
		/// Checks the current state of animator layer 0 by name.
		/// </summary>
		static bool In(Component c, string state) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
		static bool On(Component c) { return c.GetComponent<BoxCollider2D>().enabled; }
		bool Open { get { return gate.GetComponent<Animator>().GetBool("toggle"); } }

		static GameObject Obj(string name, Transform parent, float x, float y, int layer = 0, string tag = "Untagged")
		{
			// Every object gets a BoxCollider2D and an Animator, so On and In work on any of them;
			// the parent is set before the world position.
			var go = new GameObject(name) { layer = layer, tag = tag };
			go.transform.SetParent(parent);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<Animator>();
			return go;
		}

		static GameObject Pick(string name, Transform parent, float x, float y, string targets)
		{
			var go = Obj(name, parent, x, y, 8);
			go.AddComponent<SpriteRenderer>();
			var pick = go.AddComponent<PickController>();
			pick.targetTag = targets;
			pick.pickupOffset = 0;
			return go;
		}

		static void Press(Vector2 at, bool pressed = true, float dt = 1 / 60f) { Host.PointerWorld(at, pressed); Host.Frame(dt); }
		static void Tap(Vector2 at) { Press(at); Press(at, false); }
		static void Drag(Component c, Vector2 to) { Press(c.transform.position); Press(to); Press(to, false); }
		/// <summary>
		/// Each stroke is two 0.1 s frames at x 54, with y alternating 1, -1 (i % 2 * -2 + 1), so
		/// three strokes move the held handle up and down three times over 0.6 s.
		/// </summary>
		void Pump(int strokes) { for (int i = 0; i < strokes * 2; i++) Press(new Vector2(54, i % 2 * -2 + 1), true, 0.1f); }

		// The garage as the level holds it: the car with wheels, seat, siren mount and door, the gate and the jack.
		void Garage()
		{
			Start.Declare();
			Host.LoadLevel(1);
			EventManager.Instance.TriggerChangeScene(Scene.Garage);
			garage = new GameObject("Garage").transform;
			car = Obj("Car", garage, 50, 0);
			var c = car.transform;
			holderL = Obj("Car Tire Holder Left", c, 47, -2, 9, "WheelMount").transform;
			holderR = Obj("Car Tire Holder Right", c, 53, -2, 9, "WheelMount").transform;
			// Each holder starts with its own tyre, whose default parent is the garage.
			foreach (var holder in new[] { holderL, holderR })
			{
				Pick("Tire", holder, holder.position.x, -2, "WheelMount").AddComponent<ToggleWheelSize>();
				holder.GetComponentInChildren<PickController>().defaultParent = garage;
			}
			seat = Obj("Seat", c, 50, 0.5f, 9, "DriverSeat").transform;
			Obj("Crick Position Right", c, 54, -3, 9, "CrickTarget");
			door = Obj("Door", garage, 48, 0, 11).AddComponent<DoorController>();
			door.driverPlaceholder = seat.GetComponent<BoxCollider2D>();
			door.takeOutCollider = Obj("Take Out", c, 52, 1).GetComponent<BoxCollider2D>();
			door.takeOutCollider.gameObject.AddComponent<TakeCharacterOut>().seatPlaceHolder = seat;
			gate = Obj("Gate", garage, 56, 3);
			gate.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().Param("toggle", AnimatorControllerParameterType.Bool);
			gate.AddComponent<ToggleSoundController>();

			var jack = Pick("Jack", garage, 44, -3, "CrickTarget");
			crick = jack.AddComponent<CrickController>();
			// The handle cannot be dragged around, the jack's head and head mount are one object,
			// and each tyre holder doubles as its axis.
			crick.handle = Pick("Handle", jack.transform, 44, -2, "");
			crick.handle.GetComponent<PickController>().disableMove = true;
			crick.car = car;
			crick.crickHead = crick.crickHeadMount = Obj("Head", jack.transform, 44, -3);
			crick.tireHolderLeft = crick.axisLeftWheel = holderL.gameObject;
			crick.tireHolderRight = crick.axisRightWheel = holderR.gameObject;
			crick.heart = Obj("Heart", garage, 0, 9);
			crick.heart.SetActive(false);
			crick.BehindSpriteRenderers = new SpriteRenderer[0];

			var drive = car.AddComponent<CarController>();
			drive.toggleGate = gate;
			drive.tireHolderLeft = holderL;
			drive.tireHolderRight = holderR;
			drive.crickController = crick;
			drive.syrenPlaceHolder = Obj("Siren Mount", c, 50, 2, 9, "Siren").transform;
			// The hidden heart doubles as the background and light-switch renderer, and the gate
			// lights and bubbles lists are empty.
			drive.backgroundRight = drive.lightSwitch = crick.heart.AddComponent<SpriteRenderer>();
			drive.gateLights = new SpriteRenderer[0];
			drive.bubbles = new ParticleSystem[0];
			drive.carDoors = new[] { door };
			Host.Frame();
		}

		[Fact]
		public void OpeningTheGateDrivesTheCarOutAndBack()
		{
			Garage();
			var siren = Pick("Siren", garage, 44, 2, "Siren").AddComponent<SirenSounds>();
			Host.Frame();
			// Dropped on the mount at (50, 2), the siren plays its loop and anim state and is back
			// in Default a second later.
			Drag(siren, new Vector2(50, 2));
			Host.Run(0.5f);
			Assert.True(Playing("Siren 0 Loop") && In(siren, "anim"));
			Host.Run(1);
			Assert.True(In(siren, "Default"));

			// A tap on the door at y -0.4 opens the door; at y 0.4 it opens the window instead.
			Tap(new Vector2(48, -0.4f));
			Tap(gate.transform.position);
			Assert.True(Open && door.isDoorOpened);
			// The engine starts between 1.4 s and 1.6 s after the gate opens, closing the door and
			// disabling the seat's collider.
			Host.Run(1.4f);
			Assert.False(Playing("Car Engine Start"));
			Host.Run(0.2f);
			Assert.True(Playing("Car Engine Start") && !door.isDoorOpened && !On(seat));
			Host.Run(4.5f);
			Assert.True(In(car.transform, "DriveOut") && Playing("Siren 0 Loop") && !On(gate.transform));
			// These messages are sent to the car by name; 3 s after the last two the gate is
			// expected closed with its collider back on.
			car.SendMessage("BackgroundLayer", "Default");
			car.SendMessage("StopSyrenSound");
			Host.Run(8);
			Assert.True(In(car.transform, "DriveIn"));
			car.SendMessage("EngineSoundOnReturn");
			car.SendMessage("EnableGate");
			Host.Run(3);
			Assert.True(!Open && On(gate.transform));
		}

		[Fact]
		public void TheEngineStartsOnlyWithBothTyresOnAndNoJackUnder()
		{
			Garage();
			// With the left tyre off, opening the gate starts neither engine sound nor the
			// drive-out.
			var wheel = holderL.GetChild(0);
			wheel.SetParent(garage);
			Tap(gate.transform.position);
			Host.Run(7);
			Assert.False(Playing("Car Engine Start") || Playing("Car Engine Trying to Start") || In(car.transform, "DriveOut"));
			wheel.SetParent(holderL);
			Tap(gate.transform.position);

			// Closing the gate within 1.5 s cancels the start and the drive-out.
			Tap(gate.transform.position);
			Host.Run(1);
			Tap(gate.transform.position);
			Host.Run(6);
			Assert.False(Playing("Car Engine Start") || In(car.transform, "DriveOut"));

			// With the jack under the car's right side, the engine only tries to start and the car
			// stays in with the gate collider on.
			Drag(crick, new Vector2(54, -3));
			Tap(gate.transform.position);
			Host.Run(1.6f);
			Assert.True(Playing("Car Engine Trying to Start") && !Playing("Car Engine Start"));
			Host.Run(4.5f);
			Assert.True(!In(car.transform, "DriveOut") && On(gate.transform));
		}

		[Fact]
		public void TheJackLiftsTheCarAndFreesItsWheelAtFullLift()
		{
			Garage();
			Drag(crick, new Vector2(54, -3));
			var wheel = holderR.GetChild(0);
			// The handle moves with the jack, so it is pressed where the jack was dropped.
			Press(crick.handle.transform.position);
			Pump(3);
			// Three strokes tilt the car part way, between 1 and 2.9 degrees, with the right
			// tyre's collider still off; seven give the full 3 degrees, enable the tyre and show
			// the heart.
			Assert.InRange(car.transform.eulerAngles.z, 1, 2.9f);
			Assert.False(On(wheel));
			Pump(4);
			Press(Vector2.zero, false);
			Assert.Equal(3, car.transform.eulerAngles.z, 3);
			Assert.True(On(wheel) && crick.heart.activeSelf);

			// Taking the tyre off empties its holder and plays Shrink; a frame later the jack can
			// no longer be dragged.
			Drag(wheel, new Vector2(58, 0));
			Assert.True(holderR.childCount == 0 && In(wheel, "Shrink"));
			Host.Frame();
			Assert.True(crick.GetComponent<PickController>().disableMove);
			// The tyre's scale is set to 0.8 before it goes back on the holder, where it plays
			// Grow.
			wheel.localScale = Vector3.one * 0.8f;
			Drag(wheel, holderR.position);
			Assert.True(wheel.parent == holderR && In(wheel, "Grow"));

			Host.Frame();
			// Pressing the jack with the tyre back on returns the car to (50, 0) with no tilt.
			Press(crick.transform.position);
			Assert.True(car.transform.position == new Vector3(50, 0, 0) && car.transform.eulerAngles.z == 0);
		}

		[Fact]
		public void TheJackShowsItsHeartAtFullLiftOnTheLeftSideToo()
		{
			Garage();
			Obj("Crick Position Left", car.transform, 46, -3, 9, "CrickTarget");
			Drag(crick, new Vector2(46, -3));
			Press(crick.handle.transform.position);
			Pump(7);
			Press(Vector2.zero, false);
			// Euler angles read from 0 to 360, so the left side's 3-degree tilt the other way
			// shows as 357.
			Assert.Equal(357, car.transform.eulerAngles.z, 3);
			Assert.True(crick.canReplaceLeftWheel && crick.heart.activeSelf);
		}

		[Fact]
		public void DoorWindowSeatAndBucketsAnswerTaps()
		{
			Garage();
			Tap(new Vector2(48, 0.4f));
			Assert.True(In(door, "OpenWindow") && Playing("Car Window Open") && !door.isDoorOpened);
			Tap(new Vector2(48, -0.4f));
			Assert.True(door.isDoorOpened && In(door, "OpenDoor"));
			var officer = Pick("Officer", garage, 45, 1, "DriverSeat").AddComponent<AttachToTarget>();
			officer.gameObject.AddComponent<CharactersInsideCar>();
			var bucket = Pick("Bucket", garage, 43, -4, "").AddComponent<Bucket>();
			var layers = bucket.gameObject.AddComponent<BucketLayers>();
			// Each part is a child renderer of the bucket, used for its back, two bubble layers
			// and its area.
			SpriteRenderer Part() { var part = new GameObject("Part").AddComponent<SpriteRenderer>(); part.transform.SetParent(bucket.transform); return part; }
			layers.bucketBack = Part(); layers.bubblesOne = Part(); layers.bubblesTwo = Part(); layers.bucketArea = Part().transform;
			var sponge = Pick("Sponge", garage, 45, -4, "Bucket").AddComponent<Sponge>();
			var squeegee = Pick("Squeegee", garage, 53, 3, "Squegee").AddComponent<Squeegee>();
			var squeegeeBucket = Obj("Squeegee Bucket", garage, 55, -4).AddComponent<SqueegeeBucket>();
			sponge.bubblesArea = squeegee.bubblesArea = crick.heart.GetComponent<BoxCollider2D>();
			Host.Frame();
			// Seated, the officer is parented to the seat with its collider off. Tapping the
			// take-out area at (52, 1) turns the collider back on, and dragging the officer away
			// leaves the seat empty.
			Drag(officer, seat.position);
			Assert.True(officer.transform.parent == seat && !On(officer));
			Tap(new Vector2(52, 1));
			Assert.True(On(officer));
			Drag(officer, new Vector2(44, 1));
			Assert.Equal(0, seat.childCount);

			// Held still, the bucket's parts keep their draw order frame after frame.
			Press(bucket.transform.position);
			Press(bucket.transform.position);
			int back = layers.bucketBack.sortingOrder;
			Press(bucket.transform.position);
			Press(bucket.transform.position, false);
			Assert.Equal((back, back + 4), (layers.bucketBack.sortingOrder, bucket.GetComponent<SpriteRenderer>().sortingOrder));

			// Tapping the sponge and the squeegee sets both buckets bubbling, and 2.1 s later both
			// are back in default.
			Tap(sponge.transform.position);
			Tap(squeegee.transform.position);
			Assert.True(In(bucket, "bubbles") && In(squeegeeBucket, "bubbles"));
			Host.Run(2.1f);
			Assert.True(In(bucket, "default") && In(squeegeeBucket, "default"));
		}

		[Fact]
		public void TheFanRampsAndCarAndFanSoundsAreMutedOutsideTheGarage()
		{
			Garage();
			var fan = Obj("Fan", garage, 57, -4).AddComponent<Fan>();
			fan.hiddenHeart = crick.heart;
			Host.Frame();
			// Turning the fan on and opening the gate play the fan start sound and show the heart.
			// 4.6 s later the fan animator runs between 1.3 and 1.5 speed, with the fan and engine
			// loops playing.
			Tap(fan.transform.position);
			Tap(gate.transform.position);
			Assert.True(Playing("Extractor Fan Turn On") && fan.hiddenHeart.activeSelf);
			Host.Run(4.6f);
			Assert.InRange(fan.GetComponent<Animator>().speed, 1.3f, 1.5f);
			Assert.True(Playing("Extractor Fan Loop") && Playing("Car Engine Loop"));
			// The set of sources is fixed here, but the name filter is deferred and runs again
			// inside each Assert.All.
			var loops = Sounds.Where(s => s.clip.name.EndsWith("Loop"));
			foreach (var scene in new[] { Scene.Ingame, Scene.Garage })
			{
				// Switching to the in-game scene silences every loop, and switching back restores
				// full volume.
				EventManager.Instance.TriggerChangeScene(scene);
				Assert.All(loops, s => Assert.Equal(scene == Scene.Garage ? 1 : 0, s.volume));
			}

			// Hiding the heart first shows that turning the fan off does not bring it back; after
			// 5 s the animator speed is down to 0.
			fan.hiddenHeart.SetActive(false);
			Tap(fan.transform.position);
			Assert.True(Playing("Extractor Fan Turn Off") && !Playing("Extractor Fan Loop") && !fan.hiddenHeart.activeSelf);
			Host.Run(5);
			Assert.Equal(0, fan.GetComponent<Animator>().speed);
		}
	}
}
