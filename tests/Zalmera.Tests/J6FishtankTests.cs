/*
 * Covers the fish tank: three-card prize picking, fish swimming inside the tank box, and the table
 * row where fish dropped on it are kept. Tank builds the screen inactive with its cards, tank box,
 * table and fish prefab, and Level loads level 1 with it and enters the in-game scene. Save writes
 * fish IDs to TANK_FISHES before Level so the new level restores them. Drop moves fish with a
 * press, a hold and a release, one frame each, and the asserts read positions, card sprites, fish
 * alphas and the lists saved under TANK_FISHES and TABLE_FISHES.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalmera.Controller;
using Zalmera.Model;
using Zalmera.Utils;

namespace Zalmera.Tests
{
	public class J6FishtankTests : WorldTest
	{
		/// <summary>
		/// The box is centred on (x, y) with collider size w by h.
		/// </summary>
		static GameObject Box(string name, float x, float y, float w, float h)
		{
			var go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			return go;
		}

		/// <summary>
		/// Each card holds a prize image that starts at alpha 0. n 1 and 2 fill fish1 and fish2,
		/// and any other n fills fish3. A click calls Collect(n), and the returned Image is the
		/// card's own image, the one that shows pressed or notPressed.
		/// </summary>
		static Image Card(UIFishtank ui, int n)
		{
			var card = new GameObject("Card" + n);
			card.transform.SetParent(ui.buttons.transform);
			// The prize under the card, hidden until revealed.
			var fish = new GameObject("Fish" + n).AddComponent<Image>();
			fish.transform.SetParent(card.transform);
			fish.color = new Color(1, 1, 1, 0);
			if (n == 1) ui.fish1 = fish; else if (n == 2) ui.fish2 = fish; else ui.fish3 = fish;
			card.AddComponent<Button>().onClick.AddListener(() => ui.Collect(n));
			var btn = card.AddComponent<Image>();
			btn.sprite = ui.notPressed;
			return btn;
		}

		// The fish tank screen at x 100: a tank from 97 to 103, the table below it with its row starting at 94.
		static UIFishtank Tank()
		{
			var go = new GameObject("Fishtank");
			// Inactive until the fields are filled, so UIFishtank and FishTableController start
			// only at the SetActive at the end.
			go.SetActive(false);
			var ui = go.AddComponent<UIFishtank>();
			ui.fishController = go.AddComponent<FishTableController>();
			ui.fishController.origin = new GameObject("Origin").transform;
			// Table slots start at the origin x 94 and step 2 units, as the asserts show: 94, 96,
			// 98, 100.
			ui.fishController.origin.position = new Vector3(94, -3.5f, 0);
			// Centre (100, 1), size 6×4: x 97 to 103, y -1 to 3.
			ui.fishParent = Box("Tank", 100, 1, 6, 4);
			// The table spans x 92 to 108 and y -4.5 to -2.5, on L_INTERACT and tagged FishTable,
			// the fish prefab's target tag.
			var table = Box("Table", 100, -3.5f, 16, 2);
			table.layer = LayerMask.NameToLayer("L_INTERACT");
			table.tag = "FishTable";
			// 42 prize sprites. A fish's animationID is the index of its sprite in this array.
			ui.fishes = Enumerable.Range(0, 42).Select(i => NewSprite()).ToArray();
			ui.pressed = NewSprite();
			ui.notPressed = NewSprite();
			ui.buttons = new GameObject("Picker");
			ui.btn1 = Card(ui, 1);
			ui.btn2 = Card(ui, 2);
			ui.btn3 = Card(ui, 3);
			var fish = new GameObject("Fish");
			// The fish prefab is built inactive and is only copied from.
			fish.SetActive(false);
			fish.layer = LayerMask.NameToLayer("L_PICK");
			fish.AddComponent<SpriteRenderer>().sprite = NewSprite();
			fish.AddComponent<Animator>();
			fish.AddComponent<PickController>().targetTag = "FishTable";
			fish.AddComponent<FishBehaviour>();
			ui.fishPrefab = fish;
			go.SetActive(true);
			return ui;
		}

		static UIFishtank Level()
		{
			Start.Declare();
			Host.LoadLevel(1);
			var ui = Tank();
			Host.Frame();
			EventManager.Instance.TriggerChangeScene(Scene.Ingame);
			return ui;
		}

		static void Pointer(Vector3 at, bool pressed) { Host.PointerWorld(at, pressed); Host.Frame(); }

		/// <summary>
		/// Press at the fish, hold at the target point, then release there, a frame per step.
		/// </summary>
		static void Drop(Transform fish, float x, float y)
		{
			var to = new Vector3(x, y, 0);
			Pointer(fish.position, true);
			Pointer(to, true);
			Pointer(to, false);
		}

		static List<Transform> Fishes() { return Object.FindObjectsOfType<FishBehaviour>().Select(f => f.transform).ToList(); }

		/// <summary>
		/// Writes only fishID entries. The saved strings checked below also carry a tableOrder.
		/// </summary>
		static void Save(params int[] ids) { PlayerPrefs.SetString("TANK_FISHES", Utilities.SerializeObject(ids.Select(id => new Dictionary<string, int> { { "fishID", id } }))); }

		static int Id(Transform fish) { return fish.GetComponent<FishBehaviour>().animationID; }

		/// <summary>
		/// Single throws unless exactly one fish has that ID.
		/// </summary>
		static Transform Fish(int id) { return Fishes().Single(f => Id(f) == id); }

		[Fact]
		public void AGiftBecomesASwimmingFishThatTheTableKeeps()
		{
			var ui = Level();
			// Seven hearts fill the bar; the gift box then opens the fish tank.
			DataManager.Instance.HeartsCounter = 7;
			// The hearts menu sets Fishtank as the scene the gift box opens.
			new GameObject("HeartsMenu").AddComponent<UIHeartsMenu>().sceneName = Scene.Fishtank;
			var bar = new GameObject("Bar");
			// The bar is inactive with an empty list, so only the counter of 7 marks it full.
			bar.SetActive(false);
			var box = new GameObject("Gift").AddComponent<UIGiftBox>();
			box.gameObject.AddComponent<Animator>();
			box.heartBar = bar.AddComponent<UIHeartBar>();
			box.heartBar.giftBox = box;
			box.heartBar.hearts = new List<GameObject>();
			Host.Frame();
			Host.Click(box.gameObject);
			Assert.Equal(Scene.Fishtank, ScreenManager.currentScene);
			Assert.True(ui.buttons.activeSelf);

			// The first click on a card reveals its prize and the second collects it. The picker
			// then hides and one swimming fish exists.
			Host.Click(ui.btn2.gameObject);
			Host.Click(ui.btn2.gameObject);
			Assert.False(ui.buttons.activeSelf);
			var fish = Fishes().Single();
			Host.Frame();
			float x = fish.position.x;
			Host.Run(0.5f);
			Assert.NotEqual(x, fish.position.x);

			Drop(fish, 101, -3.5f);
			Host.Run(0.5f);
			// Dropped on the table at x 101, the fish moves within 0.5 s to the first slot at the
			// origin.
			Assert.Equal(new Vector3(94, -3.5f, 0), fish.position);
			ui.ReturnToPreviousScene();
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
		}

		[Fact]
		public void ThePickerOffersThreeDifferentPrizesAndATapRevealsBeforeOneCollects()
		{
			var ui = Level();
			DataManager.Instance.ShowPickFishMenu = true;
			EventManager.Instance.TriggerChangeScene(Scene.Fishtank);
			// Across 200 rolls, every ShowPicker gives three different sprites.
			for (int i = 0; i < 200; i++)
			{
				ui.ShowPicker();
				Assert.Equal(3, new[] { ui.fish1.sprite, ui.fish2.sprite, ui.fish3.sprite }.Distinct().Count());
			}

			Host.Click(ui.btn1.gameObject);
			Host.Click(ui.btn3.gameObject);
			Assert.True(ui.btn1.sprite == ui.pressed && ui.btn3.sprite == ui.pressed && ui.btn2.sprite == ui.notPressed);
			// Only the two tapped cards turn pressed and show their prizes at full alpha, and no
			// fish is made yet.
			Assert.Equal(new[] { 1f, 0f, 1f }, new[] { ui.fish1.color.a, ui.fish2.color.a, ui.fish3.color.a });
			Assert.True(Playing("Open Fish Tank Prize 3"));
			Assert.Empty(Fishes());

			int prize = System.Array.IndexOf(ui.fishes, ui.fish3.sprite);
			// A second tap on the revealed card collects its prize. The new fish's ID is that
			// sprite's index and every card resets.
			Host.Click(ui.btn3.gameObject);
			Host.Frame();
			Assert.Equal(prize, Id(Fishes().Single()));
			Assert.True(Playing("Select Fish Tank Prize"));
			Assert.True(new[] { ui.btn1, ui.btn2, ui.btn3 }.All(b => b.sprite == ui.notPressed) && ui.fish1.color.a + ui.fish2.color.a + ui.fish3.color.a == 0);
			// The collected fish is saved as the only tank fish.
			Assert.Equal("[{\"fishID\":" + prize + ",\"tableOrder\":0}]", PlayerPrefs.GetString("TANK_FISHES"));

			// Without a new gift the tank opens again with no picker.
			ui.ReturnToPreviousScene();
			EventManager.Instance.TriggerChangeScene(Scene.Fishtank);
			Assert.False(ui.buttons.activeSelf);
		}

		[Fact]
		public void FishSwimInsideTheTankAndTurnAtItsEdges()
		{
			// One fish, ID 5, is restored swimming in the tank.
			Save(5);
			var ui = Level();
			var fish = Fishes().Single();
			float min = 200, max = 0;
			var faces = new HashSet<float>();
			for (int i = 0; i < 500; i++)
			{
				Host.Frame(0.1f);
				min = Mathf.Min(min, fish.position.x);
				max = Mathf.Max(max, fish.position.x);
				faces.Add(fish.localScale.x);
			}
			// Over 50 s of 0.1 s frames the fish reaches exactly the tank's edges, 97 and 103, and
			// never passes them.
			Assert.Equal(new[] { 97f, 103f }, new[] { min, max });
			// The x scale takes two values, so the fish flips the way it faces when it turns.
			Assert.Equal(2, faces.Count);

			// Let go outside the tank, it comes back inside and swims on.
			Drop(fish, 106, 3);
			// Released at (106, 3), outside the tank, the fish is put back inside the tank box.
			Assert.True(ui.fishParent.GetComponent<BoxCollider2D>().bounds.Contains(fish.position));
			float x = fish.position.x;
			Host.Run(0.5f);
			Assert.NotEqual(x, fish.position.x);
		}

		[Fact]
		public void TheTableKeepsXOrderAndBothListsComeBackInANewLevel()
		{
			Save(1, 2, 3, 4);
			var ui = Level();
			EventManager.Instance.TriggerChangeScene(Scene.Fishtank);
			// Fish 1 alone takes slot 94. Fish 2 at 93 goes before it, giving 2@94 and 1@96. Fish
			// 3 at 95 falls between them, giving 2, 3, 1 at 94, 96, 98.
			Drop(Fish(1), 104, -3.5f);
			Drop(Fish(2), 93, -3.5f);
			Drop(Fish(3), 95, -3.5f);
			// Level with the last fish in the row, it goes after it.
			Drop(Fish(4), 98, -3.5f);
			// Fish 4 at 98 ties the last fish's x and goes after it at 100. The row is ordered by
			// drop x, with slots 2 units apart.
			Assert.Equal(new[] { 94f, 96, 98, 100 }, new[] { 2, 3, 1, 4 }.Select(id => Fish(id).position.x));

			// Taken back, a fish swims in the tank again and the row closes up.
			Drop(Fish(3), 100, 1);
			// Dropped into the tank at (100, 1), fish 3 swims again. The table closes up to 2, 1,
			// 4 at 94, 96, 98.
			Host.Run(0.5f);
			Assert.NotEqual(100, Fish(3).position.x);
			Assert.Equal(new[] { 94f, 96, 98 }, new[] { 2, 1, 4 }.Select(id => Fish(id).position.x));

			// Quitting saves both lists; a new level rebuilds them, the table in its order.
			ui.gameObject.SendMessage("OnApplicationQuit");
			string tank = "[{\"fishID\":3,\"tableOrder\":0}]";
			// tableOrder is the slot index in the row from left to right. The tank list keeps 0
			// for its one fish.
			string table = "[{\"fishID\":2,\"tableOrder\":0},{\"fishID\":1,\"tableOrder\":1},{\"fishID\":4,\"tableOrder\":2}]";
			Assert.Equal(new[] { tank, table }, new[] { PlayerPrefs.GetString("TANK_FISHES"), PlayerPrefs.GetString("TABLE_FISHES") });

			// PlayerPrefs persist between the two Level calls, so the second level rebuilds the
			// tank fish and the table row from the saved strings.
			ui = Level();
			Host.Run(1);
			Assert.Equal(new[] { 94f, 96, 98 }, new[] { 2, 1, 4 }.Select(id => Fish(id).position.x));
			Assert.True(ui.fishParent.GetComponent<BoxCollider2D>().bounds.Contains(Fish(3).position));
		}
	}
}
