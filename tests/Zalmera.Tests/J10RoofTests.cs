/*
 * Drives the roof screen of the game level through a CommandCenter that Roof() wires to a
 * helicopter animator, helipad lights, a windsock, seat colliders, a scene button and five
 * toggles, with HeliSoundsControl and HideWindsockWhenHeliFlys on the helicopter. Each test calls
 * the command-center actions directly or sends the flight's animation-event messages. It then
 * reads sounds through Playing and Source, animator states through In, and the button lock through
 * Free and Locked. Time moves only by Host.Frame and Host.Run, so each timed check depends on the
 * seconds passed between calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera.Controller;
using Zalmera.Model;
using Zalmera.Room1;

namespace Zalmera.Tests
{
	public class J10RoofTests : WorldTest
	{
		/// <summary>
		/// Clip names of the three looping sounds and the takeoff sound; Volumes reads the loops in
		/// the order Top, Rear, Wind.
		/// </summary>
		const string Top = "Helicopter Main Propeller Loop", Rear = "Helicopter Rear Propeller Loop", Wind = "Windsock Blowing Loop", TakeOff = "Helicopter Take Off Valkyrie Version 2";

		CommandCenter cc;
		Animator heli;
		SpriteRenderer sock;

		/// <summary>
		/// Finds the first playing source with that clip, or null when none plays, so Volumes needs
		/// all three loops running or it throws.
		/// </summary>
		static AudioSource Source(string clip) { return SoundManager.Instance.GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip.name == clip); }
		/// <summary>
		/// Joins the three volumes as text, so volumes 1, 1 and 0 read as "110".
		/// </summary>
		static string Volumes() { return string.Concat(new[] { Top, Rear, Wind }.Select(c => Source(c).volume)); }
		static void To(Scene scene) { EventManager.Instance.TriggerChangeScene(scene); }
		/// <summary>
		/// Layer indices follow the order Roof gives the controller's layers: 0 RotorTop, 1
		/// RotorBack, 2 Door, 3 Flight.
		/// </summary>
		static bool In(Animator anim, int layer, string state) { return anim.GetCurrentAnimatorStateInfo(layer).IsName(state); }
		/// <summary>
		/// Free and Locked each need both the scene button and all five toggles to agree, so a
		/// mixed state satisfies neither.
		/// </summary>
		bool Free() { return cc.buttonScene.gameObject.activeSelf && cc.buttons.All(b => b.interactable); }
		bool Locked() { return !cc.buttonScene.gameObject.activeSelf && cc.buttons.All(b => !b.interactable); }

		static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		/// <summary>
		/// A named object on a physics layer at (x, y) with a w by h box collider, for the props
		/// that are clicked or collided with.
		/// </summary>
		static GameObject Box(string name, string layer, float x, float y, float w, float h)
		{
			var go = new GameObject(name);
			go.layer = LayerMask.NameToLayer(layer);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			return go;
		}

		// The roof of the game level: the helicopter and its seat, the helipad lights, the windsock and the control panel.
		void Roof()
		{
			Start.Declare();
			Host.LoadLevel(1);
			heli = Make<Animator>("Helicopter");
			// Four layers, in the order the In checks index them.
			heli.runtimeAnimatorController = new RuntimeAnimatorController("RotorTop", "RotorBack", "Door", "Flight").States("Flight", "Takeoff", "OnAir");
			cc = Make<CommandCenter>("CommandCenter");
			cc.helicopterAnim = heli;
			cc.lights = Make<Animator>("HelipadLights");
			cc.windsock = Make<Animator>("Windsock");
			sock = cc.windsock.gameObject.AddComponent<SpriteRenderer>();
			// The layer StopFlying must restore, checked after the flight.
			sock.sortingLayerName = "S_ACTIVE";
			cc.heliBodyFront = Make<SpriteRenderer>("BodyFront");
			cc.heliBG = new[] { NewSprite(), NewSprite(), NewSprite() };
			cc.heliSeat = Make<BoxCollider2D>("HeliSeat");
			Make<BoxCollider2D>("SeatBack").transform.SetParent(cc.heliSeat.transform);
			// The seat and its back start disabled; opening the door is what enables them.
			foreach (var c in cc.heliSeat.GetComponentsInChildren<BoxCollider2D>()) c.enabled = false;
			cc.buttonScene = Make<ButtonScene>("ToIngame");
			// The five toggles that Free and Locked inspect.
			cc.buttons = Enumerable.Range(0, 5).Select(i => Make<Toggle>("Button" + i)).ToArray();
			heli.gameObject.AddComponent<HeliSoundsControl>().commandCenter = cc;
			heli.gameObject.AddComponent<HideWindsockWhenHeliFlys>().windsock = sock;
			Host.Frame();
			To(Scene.Roof);
		}

		[Fact]
		public void ButtonsWorkTheHelicopterAndItTakesOffWithBothRotors()
		{
			Roof();
			// The first Door call opens the door and enables the seat colliders so a character can
			// be seated; the second closes it and disables them again.
			cc.Helicopter("Door");
			Assert.True(Playing("Helicopter Door Open") && Playing("Button Press") && In(heli, 2, "Door"));
			Assert.True(cc.heliSeat.GetComponentsInChildren<BoxCollider2D>().All(c => c.enabled));
			cc.Helicopter("Door");
			Assert.True(Playing("Helicopter Door Close") && In(heli, 2, "Default"));
			Assert.True(cc.heliSeat.GetComponentsInChildren<BoxCollider2D>().All(c => !c.enabled));

			// Both rotors must run before HeliTakeoff does anything, as the next test shows.
			cc.Helicopter("RotorTop");
			cc.Helicopter("RotorBack");
			cc.HeliTakeoff();
			Assert.True(Playing(Top) && Playing(Rear) && Playing(TakeOff) && Locked());
			Assert.True(In(heli, 3, "Takeoff") && In(heli, 0, "RotorTop") && In(heli, 1, "RotorBack"));

			// The flight's animation events put the windsock on another sorting layer and back.
			heli.gameObject.SendMessage("StartFlying");
			Assert.Equal("S_DRAG", sock.sortingLayerName);
			heli.Play("OnAir", 3);
			// The buttons stay locked at 8.9 s after takeoff and are free again by 9.1 s.
			Host.Run(8.9f);
			Assert.True(Locked());
			Host.Run(0.2f);
			Assert.True(Free());
			heli.gameObject.SendMessage("StopFlying");
			Assert.Equal("S_ACTIVE", sock.sortingLayerName);

			// The call made at takeoff comes back 10 s later, still in the air: no second flight.
			Host.Run(1);
			Assert.True(Free() && In(heli, 3, "OnAir"));
			// With the buttons free, RotorTop still toggles in the air: the top loop stops and
			// layer 0 returns to Default while the rear rotor keeps sounding.
			cc.Helicopter("RotorTop");
			Assert.True(!Playing(Top) && Playing(Rear) && In(heli, 0, "Default"));
		}

		[Fact]
		public void TakeoffNeedsBothRotorsAndNoFlightUnderWay()
		{
			Roof();
			// No rotor running, then only the rear one: both takeoffs are refused, with no sound
			// and no lock.
			cc.HeliTakeoff();
			cc.Helicopter("RotorBack");
			cc.HeliTakeoff();
			Assert.True(Free() && !Playing(TakeOff) && In(heli, 3, "Default"));

			cc.Helicopter("RotorTop");
			// Both rotors on but the Flight layer already in OnAir: the takeoff is refused too.
			heli.Play("OnAir", 3);
			cc.HeliTakeoff();
			Assert.True(Free() && !Playing(TakeOff) && In(heli, 3, "OnAir"));
		}

		[Fact]
		public void LightsWindsockLadderAndBackgroundToggleWithTheirSounds()
		{
			Roof();
			cc.RoofLights();
			Assert.True(In(cc.lights, 0, "Lights") && Playing("Helipad Lights Turn On"));
			cc.RoofLights();
			Assert.True(In(cc.lights, 0, "Default") && Playing("Helipad Lights Turn Off"));
			cc.Windsock();
			Assert.True(In(cc.windsock, 0, "Windsock") && Playing(Wind));
			cc.Windsock();
			Assert.True(In(cc.windsock, 0, "Default") && !Playing(Wind));

			var ladder = Box("Ladder", "Default", -5, 20, 1, 3);
			// The ladder's animator only needs the bool "toggle" parameter.
			ladder.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().Param("toggle", AnimatorControllerParameterType.Bool);
			ladder.AddComponent<LadderHelipadSounds>();
			// Each press and release on the ladder flips it, so the first round plays the
			// coming-down sound and the second the going-up one.
			foreach (var sound in new[] { "Ladder Comes Down", "Ladder Goes Up" })
			{
				Press(ladder.transform.position);
				Host.PointerWorld(ladder.transform.position, false);
				Host.Frame();
				Assert.True(Playing(sound));
			}

			// The query is lazy, so HeliBackground runs only as ToArray below enumerates it, once
			// per element.
			var shown = Enumerable.Range(0, 4).Select(i => { cc.HeliBackground(); return System.Array.IndexOf(cc.heliBG, cc.heliBodyFront.sprite); });
			// Starting with no sprite, four calls step through the three backgrounds and wrap: 1,
			// 2, 0, 1.
			Assert.Equal(new[] { 1, 2, 0, 1 }, shown.ToArray());
			Assert.True(Playing("Spray Helicopter"));
		}

		[Fact]
		public void LoopsAreMutedOffTheRoofButFlyingRotorsAreNot()
		{
			Roof();
			cc.Helicopter("RotorTop");
			cc.Helicopter("RotorBack");
			cc.Windsock();
			// Rotor and windsock loops are started and given time before the scene changes.
			Host.Run(1.1f);
			// Leaving the roof for Ingame mutes all three loops.
			To(Scene.Ingame);
			Assert.Equal("000", Volumes());
			// Off the roof, takeoff is refused, so not even the button sound plays.
			cc.HeliTakeoff();
			Assert.False(Playing("Button Press"));
			To(Scene.Roof);
			Assert.Equal("111", Volumes());

			// In the air the rotors sound on off the roof; the flight's volume events count on the roof only.
			cc.HeliTakeoff();
			heli.Play("OnAir", 3);
			// Off the roof in the air, the rotors keep full volume while the windsock stays muted,
			// and the volume event changes nothing.
			To(Scene.Garage);
			heli.gameObject.SendMessage("SetSoundsVolume", 0);
			Assert.Equal("110", Volumes());
			To(Scene.Roof);
			// On the roof, the same event drops both rotors to 0 while the windsock loop sounds at
			// 1.
			heli.gameObject.SendMessage("SetSoundsVolume", 0);
			Assert.Equal("001", Volumes());
		}

		// A character dropped behind a panel (x 0 to 4) is pushed out once it lands on the ground.
		[Fact]
		public void APropDroppedBehindAPanelSlidesOutToTheNearerSide()
		{
			Roof();
			// Centred at x 2 and 4 wide, the panel spans x 0 to 4.
			Box("Panel", "L_INTERACT", 2, 20, 4, 3).tag = "BehindPanel";
			var ground = Box("GroundCollider", "Default", 0, 16, 30, 1).GetComponent<Collider2D>();
			var rail = Box("Railing", "Default", 8, 17, 1, 2).GetComponent<Collider2D>();
			var go = Box("Pilot", "L_PICK", 6, 18, 1, 2);
			// Inactive while its components are added, so their start-up on activation sees the
			// fields already set.
			go.SetActive(false);
			go.AddComponent<SpriteRenderer>().sprite = NewSprite();
			var pick = go.AddComponent<PickController>();
			pick.isHuman = true;
			// A comma-separated list: the character may be dropped on the seat or behind the
			// panel.
			pick.targetTag = "HeliSeat,BehindPanel";
			go.AddComponent<HumanAlternative>().hatPlaceHolder = new GameObject("Hats").transform;
			go.SetActive(true);
			Host.Frame();

			// Each case gives the drop x, the collider it lands on and the expected x: on the
			// railing at 2.5 it stays, on the ground at 2.5 it slides to 4 (1.5 away versus 2.5),
			// at 6 it is outside the panel and stays, at 1.5 it slides to 0.
			foreach (var (x, hit, landsAt) in new[] { (2.5f, rail, 2.5f), (2.5f, ground, 4), (6, ground, 6), (1.5f, ground, 0) })
			{
				// Press the character, carry it to (x, 20), hold 0.1 s, then release.
				Press(go.transform.position);
				Host.PointerWorld(new Vector3(x, 20, 0), true);
				Host.Run(0.1f);
				Host.PointerWorld(new Vector3(x, 20, 0), false);
				Host.Frame();
				// Sends the collision message for the contact the case names, since only a ground
				// contact triggers the push.
				Host.Contact("OnCollisionEnter2D", go.GetComponent<Collider2D>(), hit);
				// Gives the slide time to finish before the position is checked to three decimals.
				Host.Run(0.6f);
				Assert.Equal(landsAt, go.transform.position.x, 3);
			}
		}
	}
}
