/*
 * Covers character humans: spawning from the characters panel, sitting on tagged seats and being
 * removed by a drop on the open panel. It also covers how long the panel stays shown against the
 * cross-promotion buttons. The constructor loads level 1 for every test, because xUnit builds a
 * new instance of the class for each test. Helpers put together humans, seats and the panel, and
 * each builds its object inactive where needed so all fields are filled before it starts. Drag
 * holds the pointer at each point of a path and lets go at the last one, and the asserts read the
 * sprite swap, the hat child's active state and the parents.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zalmera.Controller;
using Zalmera.Room1;

namespace Zalmera.Tests
{
	public class J4CharactersTests : WorldTest
	{
		/// <summary>
		/// Room is an open spot, Car is where the driver seat is placed, Heli is where the
		/// helicopter seat is placed, and PanelAt is where the panel's icon list sits.
		/// </summary>
		static readonly Vector3 Room = new Vector3(-3, 1, 0), Car = new Vector3(3, 1, 0), Heli = new Vector3(6, -2, 0), PanelAt = new Vector3(0, -3.5f, 0);

		public J4CharactersTests() { Start.Declare(); Host.LoadLevel(1); }

		/// <summary>
		/// With a null parent the object stays at the root, so its local position is also its world
		/// position. The active flag is applied last.
		/// </summary>
		static GameObject Child(GameObject parent, string name, Vector3 local, bool active = true)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent == null ? null : parent.transform);
			go.transform.localPosition = local;
			go.SetActive(active);
			return go;
		}

		// A human as its prefab holds it: a pick, a seated sprite, a hat, and an arm that moves when seated.
		static HumanAlternative Human(string name, Vector3 at, bool active = true)
		{
			// Humans go under one shared Characters root, made on first use, and are built
			// inactive. Unity does not start components on an inactive object, so the pick and
			// HumanAlternative start only at the SetActive below, with every field set.
			var go = Child(GameObject.Find("Characters") ?? Child(null, "Characters", Vector3.zero), name, at, false);
			go.layer = 8;
			go.AddComponent<SpriteRenderer>().sprite = NewSprite();
			go.AddComponent<PickController>().isHuman = true;
			var alt = go.AddComponent<HumanAlternative>();
			alt.alternativeSprite = NewSprite();
			alt.hatPlaceHolder = Child(go, "Hats", Vector3.up).transform;
			Child(alt.hatPlaceHolder.gameObject, "Hat", Vector3.zero).AddComponent<SpriteRenderer>();
			// The arm is at local (0.2, 0.1, 0.5) standing and moves to newPosition when seated.
			// The asserts show the seated z stays 0.5, giving (0.4, -0.3, 0.5).
			alt.bodyPart = new[] { new Bodypart { part = Child(go, "Arm", new Vector3(0.2f, 0.1f, 0.5f)).transform, newPosition = new Vector3(0.4f, -0.3f, 0) } };
			go.SetActive(active);
			return alt;
		}

		static void Seat(string tag, Vector3 at)
		{
			var go = Child(null, tag, at);
			go.tag = tag;
			go.layer = 9;
			// A 2×2 box, so a drop within one unit of the seat's point in each direction lands on
			// it.
			go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		}

		// The cross-promotion buttons, and the panel: its show button and a list of one icon per character.
		static UICharactersPanel Panel(params GameObject[] characters)
		{
			var cross = Child(null, "CrossMarketing", Vector3.zero);
			cross.AddComponent<CrossMarketingController>();
			Child(cross, "Buttons", Vector3.zero);
			// The panel object stays inactive until every child and reference is in place, then it
			// is switched on at the end.
			var go = Child(null, "CharactersPanel", Vector3.zero, false);
			var panel = go.AddComponent<UICharactersPanel>();
			panel.anim = go.AddComponent<Animator>();
			panel.anim.runtimeAnimatorController = new RuntimeAnimatorController().Param("isVisible", AnimatorControllerParameterType.Bool);
			panel.crossPromo = go.AddComponent<UICrossPromoPanel>();
			Child(go, "ShowButton", Vector3.zero).AddComponent<UIButtonShowPanel>().panel = panel;
			var list = new GameObject("Content", typeof(RectTransform));
			list.transform.SetParent(go.transform);
			// The list is centred on PanelAt (0, -3.5) and sized 8×2, which is the area a drop
			// must hit to remove a character.
			list.transform.position = PanelAt;
			((RectTransform)list.transform).sizeDelta = new Vector2(8, 2);
			list.AddComponent<UICharactersSlider>().characterPanel = panel;
			for (int i = 0; i < characters.Length; i++)
			{
				// Icons are 2 units apart starting at local x -2, so Icon0 is at world (-2, -3.5)
				// and Icon1 at (0, -3.5).
				var icon = Child(list, "Icon" + i, new Vector3(2 * i - 2, 0, 0));
				icon.AddComponent<Image>();
				icon.AddComponent<UICharacter>().characterRef = characters[i];
			}
			go.SetActive(true);
			return panel;
		}

		// Holds the pointer down at each point in turn, a frame each, and lets go at the last.
		static void Drag(params Vector3[] path)
		{
			foreach (var p in path) Press(p);
			// Lets go at the last point without moving, so the drop is judged where the last press
			// held.
			Host.PointerWorld(path[path.Length - 1], false);
			Host.Frame();
		}

		/// <summary>
		/// A seated human shows alternativeSprite in place of its standing sprite.
		/// </summary>
		static bool Seated(HumanAlternative h) { return h.GetComponent<SpriteRenderer>().sprite == h.alternativeSprite; }
		/// <summary>
		/// The hat is the first child of the hat holder, and it counts as worn when that child is
		/// active.
		/// </summary>
		static bool HatOn(HumanAlternative h) { return h.hatPlaceHolder.GetChild(0).gameObject.activeSelf; }
		/// <summary>
		/// The first child of CrossMarketing is its Buttons object.
		/// </summary>
		static GameObject CrossPromo { get { return GameObject.Find("CrossMarketing").transform.GetChild(0).gameObject; } }

		[Fact]
		public void ACharacterFromThePanelTakesTheDriverSeat()
		{
			var cop = Human("Cop", Vector3.zero, false);
			cop.GetComponent<PickController>().targetTag = "Desk";
			var panel = Panel(cop.gameObject);
			Seat("DriverSeat", Car);
			Host.Frame();

			// Opening the panel hides the cross-promotion buttons.
			Host.Click(GameObject.Find("ShowButton"));
			Assert.True(panel.isShowing);
			Assert.False(CrossPromo.activeSelf);
			var icon = GameObject.Find("Icon0");
			Host.PointerWorld(icon.transform.position, true);
			// A pointer-down on the icon spawns the cop at the icon's x and y with z 0.
			Host.Execute<IPointerDownHandler>(icon, (h, e) => h.OnPointerDown(e));
			Host.Frame();
			Assert.Equal((Vector3)(Vector2)icon.transform.position, cop.transform.position);
			// After spawning, the cop has exactly one of each of these components, even if it was
			// spawned another way before.
			foreach (var part in new[] { typeof(Merged.HumanInteract), typeof(UpdateChildsLayers), typeof(Garage.CharactersInsideCar), typeof(Roof.RoofInteractions), typeof(Merged.HoverNextScene) })
				Assert.Single(cop.GetComponents<Component>(), c => part.IsInstanceOfType(c));
			// The prefab's "Desk" target list is replaced by the full list of seat and area tags.
			Assert.Equal("Desk,DriverSeat,OfficeChair,PrisonCell,ThiefPicture,HeliSeat,BehindPanel,NextScene,DriverSeatFront", cop.GetComponent<PickController>().targetTag);

			// The freshly spawned cop follows the held pointer to Room and then to the driver
			// seat, where it is let go.
			Drag(Room, Car);
			Host.Run(0.5f);
			Assert.True(Seated(cop));
			Assert.False(HatOn(cop));
			Assert.Equal(Car, cop.transform.position);
			foreach (var sr in cop.GetComponentsInChildren<SpriteRenderer>(true))
				Assert.Equal("S_PICK 870", sr.sortingLayerName + " " + sr.sortingOrder);
		}

		[Fact]
		public void TheSeatedPoseIsTakenOverAFreeSeatAndUndoneOffIt()
		{
			var cop = Human("Cop", Room);
			var thief = Human("Thief", Room + Vector3.down * 2);
			Seat("DriverSeat", Car);
			Seat("OfficeChair", Vector3.zero);
			Seat("HeliSeat", Heli);
			Host.Frame();
			var arm = cop.bodyPart[0].part;

			// The pointer is pressed at Room and then at Car without release, and the cop already
			// sits while held over the free seat.
			foreach (var p in new[] { Room, Car }) Press(p);
			Assert.True(Seated(cop));
			Assert.Equal(new Vector3(0.4f, -0.3f, 0.5f), arm.localPosition);
			// Released back at Room, off any seat, the cop stands again: sprite, hat and arm all
			// return.
			Drag(Room);
			Assert.False(Seated(cop));
			Assert.True(HatOn(cop));
			Assert.Equal(new Vector3(0.2f, 0.1f, 0.5f), arm.localPosition);

			// An office chair keeps the hat on; the helicopter hides it.
			Drag(Room, Vector3.zero);
			Assert.True(Seated(cop) && HatOn(cop));
			Drag(Vector3.zero, Heli);
			Assert.True(Seated(cop));
			Assert.False(HatOn(cop));
			// On the helicopter seat the cop's order becomes 560.
			Assert.Equal(560, cop.GetComponent<SpriteRenderer>().sortingOrder);

			// A taken seat leaves the next one standing, hat on.
			Drag(thief.transform.position, Heli);
			// The helicopter seat already holds the cop, so the thief stays standing with its hat
			// on and keeps the Characters root as its parent.
			Assert.False(Seated(thief));
			Assert.True(HatOn(thief));
			Assert.Equal("Characters", thief.transform.parent.name);
		}

		[Fact]
		public void ThePanelHidesItselfAndTheCrossPromotionComesBackAfter()
		{
			var panel = Panel(Human("Cop", Vector3.zero, false).gameObject);
			var show = GameObject.Find("ShowButton");
			Host.Frame();

			Host.Click(show);
			// The panel closes by itself somewhere between 4.9 s and 5.1 s after being shown.
			Host.Run(4.9f);
			Assert.True(panel.isShowing);
			Assert.False(CrossPromo.activeSelf);
			Host.Run(0.2f);
			Assert.False(panel.isShowing);
			// The cross-promotion buttons are still hidden at 5.7 s and return by 5.8 s, roughly
			// 0.7 to 0.8 s after the panel closes.
			Host.Run(0.6f);
			Assert.False(CrossPromo.activeSelf);
			Host.Run(0.1f);
			Assert.True(CrossPromo.activeSelf);

			// Closing by hand stops the 5 s close; showing again before the cross-promotion is back keeps it hidden.
			Host.Click(show);
			// Click, close by hand 0.5 s later, then open again at 1.0 s. A 5 s close still
			// pending from the first click would fire 4 s into the next 4.5 s wait.
			Host.Run(0.5f);
			Host.Click(show);
			Host.Run(0.5f);
			Host.Click(show);
			Host.Run(4.5f);
			Assert.True(panel.isShowing);
			Assert.False(CrossPromo.activeSelf);

			// The family list closed by hand within its 3 s stays closed.
			var slider = panel.GetComponentInChildren<UICharactersSlider>();
			// The first Family click opens the slider list, and the second, 1 s later, closes it.
			// A 3 s auto close would have run out during the next 3 s, and the list stays closed.
			UIEventManager.Instance.TriggerButtonClick(ButtonType.Family);
			Host.Run(1);
			UIEventManager.Instance.TriggerButtonClick(ButtonType.Family);
			Host.Run(3);
			Assert.False(slider.isVisible);
		}

		[Fact]
		public void ACharacterDroppedOnTheOpenPanelLeavesTheRoom()
		{
			var cop = Human("Cop", Room);
			var thief = Human("Thief", Car);
			Panel(cop.gameObject, thief.gameObject);
			// The panel is closed at the start, so the first drop on its area does not remove the
			// cop.
			Host.Frame();

			// Over the closed panel, or beside the open one, it stays.
			Drag(Room, PanelAt);
			Assert.True(cop.gameObject.activeSelf);
			Host.Click(GameObject.Find("ShowButton"));
			// With the panel open, a drop at the origin is outside the list's 8×2 area, so the cop
			// stays.
			Drag(PanelAt, Vector3.zero);
			Assert.True(cop.gameObject.activeSelf);
			Drag(Vector3.zero, PanelAt);
			// Dropped on the open list, the cop is deactivated and the thief, which was not moved,
			// stays active.
			Assert.False(cop.gameObject.activeSelf);
			Assert.True(thief.gameObject.activeSelf);
		}
	}
}
