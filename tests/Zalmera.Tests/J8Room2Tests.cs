/*
 * Tests for the second room's props: the photo camera, the megaphone, the phone handle, the radio,
 * the donut and the water dispenser. Room loads the level and places a tagged mouth target at (5,
 * -2). Each test builds its props as pickable objects and moves the pointer with Press, Hold and
 * Release, so a prop can be kept at the mouth or away from it for a measured time. Sprites are
 * compared by reference to tell which frame or photo is shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zalmera.Controller;
using Zalmera.Room2;

namespace Zalmera.Tests
{
	public class J8Room2Tests : WorldTest
	{
		static readonly Vector3 mouth = new Vector3(5, -2, 0), away = new Vector3(0, -3, 0);

		static Sprite[] Imgs(int n) { return Enumerable.Range(0, n).Select(i => NewSprite()).ToArray(); }

		// An object at (x, y); a tagged one is a target area on L_INTERACT.
		static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = null)
		{
			var go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			// The position is set first and SetParent keeps the world position, so the object ends
			// up at (x, y) whatever its parent.
			go.transform.SetParent(parent);
			if (tag != null) { go.tag = tag; go.layer = LayerMask.NameToLayer("L_INTERACT"); go.AddComponent<BoxCollider2D>(); }
			return go;
		}

		// A prop on the pick layer, held at the pointer itself.
		static T Prop<T>(string name, Vector3 at, string targets, Transform parent = null) where T : Component
		{
			var go = Obj(name, at.x, at.y, parent);
			go.layer = LayerMask.NameToLayer("L_PICK");
			go.AddComponent<SpriteRenderer>().sprite = NewSprite();
			var pick = go.AddComponent<PickController>();
			pick.targetTag = targets;
			pick.pickupOffset = 0;
			return go.AddComponent<T>();
		}

		// The game level's camera rig, and a detective whose mouth is at the right.
		static void Room()
		{
			Start.Declare();
			Host.LoadLevel(1);
			// The mouth target is a child of a detective standing one unit below it.
			Obj("Mouth", mouth.x, mouth.y, Obj("Detective", mouth.x, mouth.y - 1).transform, "Mouth");
		}

		static void Hold(Vector3 at, float seconds) { Host.PointerWorld(at, true); Host.Run(seconds); }
		/// <summary>
		/// Drag holds the pointer at the destination for the given time before releasing.
		/// </summary>
		static void Drag(Vector3 from, Vector3 to, float seconds = 0.1f) { Press(from); Hold(to, seconds); Release(); }
		static void Click(Vector3 at) { Press(at); Release(); }

		CameraShot shot;
		Sprite[] photos = Imgs(15);

		// The photo camera with an empty spot in front of it; the photo prefab waits in an inactive holder.
		void PhotoBooth()
		{
			Room();
			var go = Obj("Camera", -4, 2);
			go.AddComponent<Animator>();
			shot = go.AddComponent<CameraShot>();
			shot.shotPlaceholder = Obj("Spot", -4, -1).transform;
			shot.picture = Obj("Picture", -4, 0.5f, go.transform).AddComponent<SpriteRenderer>();
			shot.sprites = photos;
			shot.hiddenHeart = Obj("hidden heart", -3, 2);
			shot.hiddenHeart.AddComponent<Heart>();
			var prefabs = Obj("Prefabs", 0, 0);
			prefabs.SetActive(false);
			// The photo prefab is itself a pickable prop aimed at areas tagged Pictures.
			shot.picturePrefab = Prop<CameraPicture>("Photo", Vector3.zero, "Pictures", prefabs.transform).gameObject;
		}

		/// <summary>
		/// Gives the sprite of the last photo under the camera, or null when none has been printed.
		/// </summary>
		Sprite Printed() { return shot.GetComponentsInChildren<CameraPicture>().Select(p => p.GetComponent<SpriteRenderer>().sprite).LastOrDefault(); }

		[Fact]
		public void CameraPrintsPhotosAndPropsSpeakAtAMouth()
		{
			PhotoBooth();
			// A subject named Detective stands on the camera's spot, and photos[10] is expected
			// for it.
			Obj("Detective", -4, -1, shot.shotPlaceholder);
			Obj("Board", 4, 3, null, "Pictures").GetComponent<BoxCollider2D>().size = new Vector2(3, 2);
			var megaphone = Prop<Megaphone>("Megaphone", new Vector3(-1, -3, 0), "Mouth");
			megaphone.policeSounds = new[] { "Police Voice" };
			var phone = Prop<PhoneHandle>("Handle", new Vector3(2, 0, 0), "PhoneHandle");
			phone.phoneSounds = new[] { new AudioClip { name = "Phone Talk", length = 2 } };
			Obj("Cradle", 2, -0.2f, null, "PhoneHandle");
			var radio = Prop<RadioStation>("Radio", new Vector3(-2, 0, 0), "Mouth");
			radio.gameObject.AddComponent<Animator>();

			// Nothing is printed 0.4 s after the click; by 0.55 s the last photo shows photos[10]
			// and the hidden heart is shown.
			Click(shot.transform.position);
			Host.Run(0.4f);
			Assert.Null(Printed());
			Host.Run(0.15f);
			Assert.Same(photos[10], Printed());
			Assert.True(shot.hiddenHeart.activeSelf);
			// Dropped on the board tagged Pictures, the photo's rigidbody is made kinematic.
			Drag(shot.picture.transform.position, new Vector3(4, 3, 0));
			Assert.True(shot.GetComponentInChildren<Rigidbody2D>().isKinematic);

			// The voice plays on reaching the mouth, is over 1.5 s later, and plays again once the
			// megaphone leaves and comes back.
			Press(megaphone.transform.position);
			Hold(mouth, 0.1f);
			Assert.True(Playing("Police Voice"));
			Hold(mouth, 1.5f);
			Assert.False(Playing("Police Voice"));
			Hold(away, 0.1f);
			Hold(mouth, 0.1f);
			Assert.True(Playing("Police Voice"));
			Release();

			Press(phone.transform.position);
			Hold(away, 0.6f);
			// The call clip lasts 2 s, so it is still playing 0.6 s after pickup; setting the
			// handle on its cradle plays the put-down sound and stops the call.
			Assert.True(Playing("Phone - Pick Up Receiver") && Playing("Phone Talk"));
			Hold(new Vector3(2, -0.2f, 0), 0.1f);
			Release();
			Assert.True(Playing("Phone - Put Down Receiver") && !Playing("Phone Talk"));

			Press(radio.transform.position);
			// Picking the radio up plays one of two walkie sounds; at the mouth it plays the
			// speech, and 2.6 s later the sign-off.
			Assert.True(Playing("Walkie 1") || Playing("Walkie 2"));
			Hold(mouth, 0.1f);
			Assert.True(Playing("Walkie 3 - Speech"));
			Hold(mouth, 2.6f);
			Assert.True(Playing("Walkie Roger That"));
		}

		[Fact]
		public void PhotoIsChosenByTheCharactersName()
		{
			PhotoBooth();
			Click(shot.transform.position);
			// With nobody on the spot, nothing is printed and the heart stays hidden. A subject
			// with another name gets photos[0], and one named GirlTeen gets photos[9].
			Host.Run(1);
			Assert.Null(Printed());
			Assert.False(shot.hiddenHeart.activeSelf);

			var stranger = Obj("Stranger", -4, -1, shot.shotPlaceholder);
			Click(shot.transform.position);
			Host.Run(0.6f);
			Assert.Same(photos[0], Printed());
			Object.DestroyImmediate(stranger);
			Obj("GirlTeen", -4, -1, shot.shotPlaceholder);
			Click(shot.transform.position);
			Host.Run(0.6f);
			Assert.Same(photos[9], Printed());
		}

		[Fact]
		public void DonutIsEatenAfterFourSecondsAtAMouth()
		{
			Room();
			var donut = Prop<Donut>("Donut", away, null);
			// This sets the donut's own layer field to a mask, apart from its GameObject layer.
			donut.layer = LayerMask.GetMask("L_INTERACT");
			donut.frames = Imgs(5);
			donut.eatSounds = new[] { "Bite 1", "Bite 2", "Bite 3", "Bite 4" };
			var sprite = donut.GetComponent<SpriteRenderer>();

			Press(away);
			// Only time at the mouth counts: 0.1 s gives frame 1 and 2.5 s frame 3, and the 2 s
			// away adds nothing. At 3.9 s the last frame shows with the donut still active, and at
			// 4.05 s it is gone.
			Hold(mouth, 0.1f);
			Assert.True(sprite.sprite == donut.frames[1] && Playing("Bite 1"));
			Hold(mouth, 2.4f);
			Assert.True(sprite.sprite == donut.frames[3] && Playing("Bite 3"));
			Hold(away, 2f);
			Hold(mouth, 1.4f);
			Assert.True(sprite.sprite == donut.frames[4] && donut.gameObject.activeSelf);
			Hold(mouth, 0.15f);
			Assert.False(donut.gameObject.activeSelf);
		}

		[Fact]
		public void DispenserFillsOneCupAtATime()
		{
			Room();
			var machine = Obj("WaterMachine", -6, -3);
			var tap = Obj("Tap", -6, 0).AddComponent<TurnWater>();
			tap.cupPlaceHolder = Obj("CupPlace", -6, -1.5f, tap.transform, "CupHolder").transform;
			tap.waterDrop = Obj("Drop", -6, -0.8f);
			tap.waterDrop.SetActive(false);
			tap.fullCup = NewSprite();
			// The cup answers both the cup holder and the mouth, given as one comma-separated tag
			// string.
			var cup = Prop<WaterCup>("Cup", new Vector3(-6, -3, 0), "CupHolder,Mouth", machine.transform);
			cup.waterMachine = machine.transform;
			cup.gameObject.AddComponent<AttachToTarget>().ignoreSnap = "Mouth";
			var sprite = cup.GetComponent<SpriteRenderer>();
			var empty = sprite.sprite;

			// With no cup under the tap, a tap shows no water drop.
			Click(tap.transform.position);
			Assert.False(tap.waterDrop.activeSelf);
			// Placing the cup leaves a hidden copy under the machine.
			Drag(cup.transform.position, tap.cupPlaceHolder.position);
			var copy = machine.GetComponentsInChildren<WaterCup>().Single(c => c != cup);
			Assert.False(copy.GetComponent<SpriteRenderer>().enabled);
			Host.Run(0.4f);

			// The sprite is still empty 0.5 s after the first tap. After a second tap and another
			// 0.5 s the cup is full, the drop is hidden, no StopFilling call is pending and the
			// fill sound has stopped.
			Click(tap.transform.position);
			Assert.True(tap.waterDrop.activeSelf && Playing("Fill Paper Cup from Dispenser"));
			Host.Run(0.5f);
			Assert.Same(empty, sprite.sprite);
			Click(tap.transform.position);
			Host.Run(0.5f);
			Assert.Same(tap.fullCup, sprite.sprite);
			Assert.False(tap.waterDrop.activeSelf || tap.IsInvoking("StopFilling") || Playing("Fill Paper Cup from Dispenser"));

			// Held at the mouth for 0.6 s, the full cup is drunk back to its empty sprite.
			Drag(cup.transform.position, mouth, 0.6f);
			Assert.True(sprite.sprite == empty && Playing("Drinking from Container"));

			// The copy is the next cup to take; the drunk cup stays where it was.
			Drag(copy.transform.position, tap.cupPlaceHolder.position);
			Host.Run(0.4f);
			Assert.Same(tap.cupPlaceHolder, copy.transform.parent);
			Assert.Same(machine.transform, cup.transform.parent);
		}
	}
}
