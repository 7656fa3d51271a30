/*
 * Tests for the office level's props, built by hand in the world. Each test builds the level
 * through Office, wires the component under test to fresh objects and drives it with pointer drags
 * and clicks. It then checks parents, scales, renderer state, animator bools, saved data and
 * playing sounds. Drag presses at one world point, moves the held pointer to another for 0.2 s,
 * releases, then lets 0.3 s pass. Click is a drag that does not move, so each click costs half a
 * second of game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zalmera.Controller;
using Zalmera.Model;
using Zalmera.Room1;
using Zalmera.Room3;

namespace Zalmera.Tests
{
	public class J7OfficeTests : WorldTest
	{
		CabinetController cabinet;
		BoxCollider2D dropArea;

		/// <summary>
		/// Sprite.Create at 100 pixels per unit makes the sprite w/100 world units wide and 1.5
		/// high, so Spr(200) gives the 2-unit drawer masks and Spr(400) an item twice that width.
		/// </summary>
		static Sprite Spr(float w) { return Sprite.Create(new Texture2D((int)w, 150), new Rect(0, 0, w, 150), new Vector2(0.5f, 0.5f), 100); }

		static GameObject Obj(string name, float x, float y, string layer = null, bool active = true)
		{
			var go = new GameObject(name);
			go.transform.position = new Vector3(x, y);
			// A null layer leaves the object on the default layer; a named layer is looked up with
			// LayerMask.NameToLayer.
			if (layer != null) go.layer = LayerMask.NameToLayer(layer);
			go.SetActive(active);
			return go;
		}

		static T Add<T>(string name, float x, float y) where T : Component { return Obj(name, x, y).AddComponent<T>(); }

		static GameObject Box(GameObject go) { go.AddComponent<BoxCollider2D>(); return go; }

		static GameObject Toggle(GameObject go)
		{
			// The animator controller gets a bool parameter named toggle through Param, and the
			// tests read it back with GetBool to see whether the object was toggled.
			Box(go).AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().Param("toggle", AnimatorControllerParameterType.Bool);
			return go;
		}

		static void Click(float x, float y) { Drag(x, y, x, y); }

		static void Drag(float x, float y, float toX, float toY)
		{
			Host.PointerWorld(new Vector3(x, y), true);
			Host.Frame();
			Host.PointerWorld(new Vector3(toX, toY), true);
			Host.Run(0.2f);
			Host.PointerWorld(new Vector3(toX, toY), false);
			Host.Run(0.3f);
		}

		// The game level in the office, with a four-drawer cabinet at x -5 (masks 200 px wide, S_ACTIVE order 5) and its drop area.
		void Office()
		{
			Start.Declare();
			Host.LoadLevel(1);
			Host.Frame();
			EventManager.Instance.TriggerChangeScene(Scene.Ingame);
			DataManager.Instance.ResetFlags();
			cabinet = Add<CabinetController>("Cabinet", -5, 0);
			cabinet.drawers = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Drawers sit at y 3, 1.5, 0 and -1.5 (3 - i * 1.5), so a click at (-5, 3) hits
				// drawer 0 and one at (-5, 0) hits drawer 2; each drawer is its own container and
				// carries its own mask.
				var drawer = Toggle(cabinet.drawers[i] = Obj("Drawer", -5, 3 - i * 1.5f)).AddComponent<CabinetDrawer>();
				drawer.index = i;
				drawer.container = drawer.transform;
				drawer.mask = drawer.gameObject.AddComponent<SpriteRenderer>();
				drawer.mask.sprite = Spr(200);
				drawer.mask.sortingLayerName = "S_ACTIVE";
				drawer.mask.sortingOrder = 5;
			}
			// The drop area spans 3 by 7 units around (-5, 0), so it covers every drawer, and it
			// starts disabled.
			var area = Obj("DropArea", -5, 0, "L_INTERACT");
			area.tag = "Cabinet";
			dropArea = area.AddComponent<BoxCollider2D>();
			dropArea.size = new Vector2(3, 7);
			dropArea.enabled = false;
		}

		// A pickable item at x, 0, left inactive for its fields to be set.
		static GameObject Item(float width, float x, string target)
		{
			var go = Obj("Item", x, 0, "L_PICK", false);
			go.AddComponent<SpriteRenderer>().sprite = Spr(width);
			go.AddComponent<PolygonCollider2D>();
			var pick = go.AddComponent<PickController>();
			pick.targetTag = target;
			// A zero pickup offset keeps the held item at the pointer itself, so a drag leaves the
			// item at the drag's end point.
			pick.pickupOffset = 0;
			return go;
		}

		[Fact]
		public void GameInitSetsBurglarsCellLightAndCarDoorAfterATenthOfASecond()
		{
			Office();
			var init = Add<GameInit>("GameInit", 0, 0);
			var thief = Add<SpriteRenderer>("Burglar1", 9, 9);
			init.burglar1 = thief.transform;
			init.burglar2 = Obj("Burglar2", 9, 9).transform;
			init.thiefPlaceHolder = Obj("ThiefPlace", 2, -1).transform;
			init.shotPlaceHolder = Obj("ShotPlace", 20, 0).transform;
			var cell = init.prisonCellController = Box(Obj("CellDoor", 4, 0)).AddComponent<PrisonCellController>();
			cell.openDoor = Spr(50);
			cell.closedDoor = Spr(60);
			var light = init.cellLight = Box(Obj("CellLight", 6, 3)).AddComponent<CellLight>();
			light.lights = new[] { Add<SpriteRenderer>("Glow", 6, 2) };
			light.lights[0].enabled = false;
			var car = init.carDoor = Add<Animator>("CarDoor", 50, 0).gameObject.AddComponent<DoorController>();
			car.driverPlaceholder = Add<BoxCollider2D>("Seat", 50, 0);
			car.driverPlaceholder.enabled = false;

			// At 0.05 s the burglar has no parent yet; by 0.15 s it has been parented to the thief
			// placeholder, with its exact local position, sorting layer and order checked.
			Host.Run(0.05f);
			Assert.Null(thief.transform.parent);
			Host.Run(0.1f);
			Assert.Equal(new Vector3(0.03f, 2.927404f, 0), thief.transform.localPosition);
			Assert.Equal(("ThiefPlace", "S_ACTIVE", 0), (thief.transform.parent.name, thief.sortingLayerName, thief.sortingOrder));
			Assert.Equal(init.shotPlaceHolder.position, init.burglar2.position);
			Assert.Equal(cell.closedDoor, cell.GetComponent<SpriteRenderer>().sprite);
			Assert.True(light.lights[0].enabled && car.isDoorOpened && car.driverPlaceholder.enabled);

			// Clicking the cell door at (4, 0) swaps in the open sprite and clicking the cell
			// light at (6, 3) turns the glow off; each sound is expected to be playing exactly
			// once.
			Click(4, 0);
			Assert.Equal(cell.openDoor, cell.GetComponent<SpriteRenderer>().sprite);
			Click(6, 3);
			Assert.False(light.lights[0].enabled);
			Assert.Equal((1, 1), (Plays("Cell Door Open"), Plays("Light Switch 2 - Off")));
		}

		[Fact]
		public void OneDrawerOpensAtATimeAndTakesAPaperScaledToFit()
		{
			Office();
			var paper = Item(400, 3, "Cabinet");
			var desk = paper.AddComponent<DeskPaper>();
			desk.cabinet = cabinet;
			desk.paper = Add<SpriteRenderer>("Overlay", 3, 0);
			desk.dropArea = dropArea;
			desk.cabinetDrawer = cabinet.drawers;
			paper.SetActive(true);

			// Dropped on the cabinet while every drawer is shut, the paper is given no parent.
			Drag(3, 0, -5, -3);
			Assert.Null(paper.transform.parent);
			// Opening drawer 2 after drawer 0 leaves only drawer 2's toggle set.
			Click(-5, 3);
			Click(-5, 0);
			var toggles = cabinet.drawers.Select(d => d.GetComponent<Animator>().GetBool("toggle"));
			Assert.Equal(new[] { false, false, true, false }, toggles);

			// The second drag picks the paper up at (-5, -3), where the first drag let it go, and
			// drops it over the open drawer 2.
			Drag(-5, -3, -5, 0);
			Assert.Equal(cabinet.drawers[2].GetComponent<CabinetDrawer>().container, paper.transform.parent);
			// The half scale matches the mask's 200 px against the paper's 400 px, and sorting
			// order 4 sits one below the mask's 5 on the same layer.
			Assert.Equal(Vector3.one * 0.5f, paper.transform.localScale);
			var sr = paper.GetComponent<SpriteRenderer>();
			Assert.Equal(("S_ACTIVE", 4), (sr.sortingLayerName, sr.sortingOrder));
		}

		[Fact]
		public void TheDeskGivesFourFoldersThenShowsItsHeart()
		{
			Office();
			var go = Item(400, 3, "Cabinet");
			var folder = go.AddComponent<BackFolder>();
			folder.folders = Obj("Stack", 3, 0);
			folder.hiddenHeart = Obj("hiddenHeart", 3, 1, null, false);
			folder.foldersParent = Obj("Desk", 3, 0).transform;
			folder.cabinet = cabinet;
			folder.dropArea = dropArea;
			folder.cabinetDrawer = cabinet.drawers;
			go.SetActive(true);
			// Only drawer 0 is opened, so all four folders are expected in its container.
			Click(-5, 3);

			var container = cabinet.drawers[0].GetComponent<CabinetDrawer>().container;
			for (int i = 0; i < 4; i++)
			{
				// Each drag goes from the desk at (3, 0) to the cabinet. The container gains one
				// child each time and the desk keeps one child, whose renderer is hidden. The
				// stack stays shown for the first three drops and the heart appears only on the
				// fourth.
				Drag(3, 0, -5, 0);
				Assert.Equal(i + 1, container.childCount);
				Assert.False(folder.foldersParent.GetChild(0).GetComponent<SpriteRenderer>().enabled);
				Assert.Equal((1, i < 3, i == 3), (folder.foldersParent.childCount, folder.folders.activeSelf, folder.hiddenHeart.activeSelf));
			}
			Assert.All(container.Cast<Transform>(), t => Assert.Equal(0.5f, t.localScale.x));
		}

		[Fact]
		public void FiveBillsEmptyTheBagIntoTheSafeOpenedOnTheFourthClick()
		{
			Office();
			// Five inactive slots stand for the places in the safe; the number active is the
			// number of bills inside.
			var slots = Enumerable.Range(0, 5).Select(i => Obj("Slot", 6, 0, null, false)).ToArray();
			var bill = Item(100, 3, "Safe").AddComponent<MoneyBill>();
			bill.cashStack = slots;
			bill.fullBag = Obj("FullBag", 3, 0);
			bill.emptyBag = Obj("EmptyBag", 3, 0, null, false);
			var door = Toggle(Obj("SafeDoor", 6, 2));
			var safe = door.AddComponent<SafeDoor>();
			safe.safeSounds = new[] { "Dial 1", "Dial 2", "Dial 3" };
			var inside = Box(Obj("Inside", 6, 0, "L_INTERACT"));
			inside.tag = "Safe";
			inside.transform.SetParent(door.transform);
			var pile = safe.moneyPile = Box(Obj("Pile", 6, -2, null, false)).AddComponent<MoneyPile>();
			pile.safeDoor = safe;
			// The bill is still inactive here, so the pile's clone of it is inactive too.
			pile.moneyBill = Object.Instantiate(bill.gameObject);
			pile.placesInSafe = slots;
			bill.gameObject.SetActive(true);

			// The first three clicks on the safe door play the three dial sounds in order; only
			// the fourth plays the open sound and shows the money pile.
			for (int i = 0; i < 4; i++)
			{
				Click(6, 2);
				Assert.Equal(i == 3, safe.isOpen || pile.gameObject.activeSelf);
				Assert.Equal(1, Plays(i < 3 ? safe.safeSounds[i] : "Safe Open"));
			}
			for (int i = 0; i < 5; i++)
			{
				// Each bill dragged from the bag into the safe activates one more slot; the full
				// bag stays shown until the fifth, when the empty bag replaces it.
				Drag(3, 0, 6, 0);
				Assert.Equal((i + 1, i < 4, i == 4), (slots.Count(s => s.activeSelf), bill.fullBag.activeSelf, bill.emptyBag.activeSelf));
			}

			// Clicking the pile takes one bill back out: a slot goes inactive, SafeRightPile reads
			// 4, and FindObjectsOfType, which skips inactive objects, finds one MoneyBill with its
			// renderer shown.
			Click(6.4f, -2.4f);
			Assert.Equal((4, 4), (slots.Count(s => s.activeSelf), DataManager.Instance.SafeRightPile));
			Assert.True(Object.FindObjectsOfType<MoneyBill>().Single().GetComponent<SpriteRenderer>().enabled);
			// A bill taken from the safe goes back in without counting as one more out of the bag.
			Drag(6.8f, -2.8f, 6.2f, 0);
			Assert.Equal((5, 5, 0), (slots.Count(s => s.activeSelf), DataManager.Instance.RightBagMoney, Object.FindObjectsOfType<MoneyBill>().Length));
		}

		[Fact]
		public void TheRoomDarkensOnlyWithLightAndBlindsOff()
		{
			Office();
			var shade = Add<SpriteRenderer>("Shade", 0, 0);
			var room = shade.gameObject.AddComponent<RoomLight>();
			room.lightSwitch = Toggle(Obj("Switch", 0, 3)).AddComponent<AnimController>();
			room.roomBlinds = Toggle(Obj("Blinds", 2, 3)).AddComponent<ShadesSounds>().GetComponent<AnimController>();
			room.roomBlinds.heart = Obj("Heart", 2, 4, null, false);
			room.topLights = new SpriteRenderer[0];
			var lamp = Toggle(Obj("Lamp", 4, 3)).AddComponent<ToggleSoundController>();
			lamp.onSound = "Lamp On";
			lamp.offSound = "Lamp Off";

			// Two clicks on the switch leave the shade at half alpha with one switch-off sound;
			// the blinds click then takes it to alpha 0, plays the blinds sound and shows the
			// heart.
			Click(0, 3);
			Click(0, 3);
			Assert.Equal(0.5f, shade.color.a, 3);
			Assert.Equal(1, Plays("Light Switch 2 - Off"));
			Click(2, 3);
			Assert.Equal((0f, 1, true), (shade.color.a, Plays("Blinds Down"), room.roomBlinds.heart.activeSelf));
			// The lamp has only a toggle animator and a ToggleSoundController, and one click plays
			// its on sound.
			Click(4, 3);
			Assert.Equal(1, Plays("Lamp On"));
		}
	}
}
