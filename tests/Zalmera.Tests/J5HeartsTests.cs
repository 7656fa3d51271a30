/*
 * Covers collecting hearts into a seven-slot bar and opening the fish tank from the gift box.
 * Level saves a starting count under HEARTS, loads level 1, adds the hearts menu, the bar and the
 * gift box under the in-game overlay, and enters the in-game scene. Hearts are built on the
 * L_HEARTS layer and collected by Tap, a press and a release on the same point. The asserts read
 * the stored count, how many slots are active, the gift's "jump" state, the menu's isVisible flag
 * and the scene.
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
	public class J5HeartsTests : WorldTest
	{
		UIHeartBar bar;
		UIGiftBox gift;
		Animator menu;

		// The game level with the hearts menu, a bar of seven slots and the gift box in the in-game overlay.
		void Level(int saved)
		{
			// The count is stored before the level loads. Level(6) and Level(7) then start with
			// six and seven active slots, so the saved value is read on start.
			PlayerPrefs.SetInt("HEARTS", saved);
			// Set to false here so a later test can see the gift box set it to true.
			DataManager.Instance.ShowPickFishMenu = false;
			Start.Declare();
			Host.LoadLevel(1);
			var ui = new GameObject("Hearts");
			ui.transform.SetParent(UIController.Instance.IngameOverlay.transform);
			menu = ui.AddComponent<Animator>();
			menu.runtimeAnimatorController = new RuntimeAnimatorController().Param("isVisible", AnimatorControllerParameterType.Bool);
			ui.AddComponent<UIHeartsMenu>().sceneName = Scene.Fishtank;
			bar = ui.AddComponent<UIHeartBar>();
			bar.hearts = new List<GameObject>();
			for (int i = 0; i < 7; i++)
			{
				var slot = new GameObject("Slot" + i);
				slot.transform.SetParent(ui.transform);
				// The slots run along y 4 from x -6 to 0, away from the hearts at y 0. A heart
				// taken into slot 6 ends at (0, 4).
				slot.transform.position = new Vector3(i - 6, 4, 0);
				slot.AddComponent<Image>();
				slot.SetActive(false);
				bar.hearts.Add(slot);
			}
			var box = new GameObject("GiftBox");
			box.transform.SetParent(ui.transform);
			box.AddComponent<Animator>();
			gift = box.AddComponent<UIGiftBox>();
			gift.Type = ButtonType.GiftBox;
			gift.heartBar = bar;
			// The gift box and the bar hold references to each other.
			bar.giftBox = gift;
			EventManager.Instance.TriggerChangeScene(Scene.Ingame);
			Host.Frame();
		}

		/// <summary>
		/// Each heart has a collider on L_HEARTS. Taking a heart disables that collider, which is
		/// what Taken checks.
		/// </summary>
		static Heart NewHeart(string name, float x, Transform parent = null)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent);
			go.transform.position = new Vector3(x, 0, 0);
			go.layer = LayerMask.NameToLayer("L_HEARTS");
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Animator>();
			return go.AddComponent<Heart>();
		}

		static void Tap(float x)
		{
			Host.PointerWorld(new Vector3(x, 0, 0), true);
			Host.Frame();
			Host.PointerWorld(new Vector3(x, 0, 0), false);
			Host.Frame();
		}

		int Slots() { return bar.hearts.Count(s => s.activeSelf); }
		bool Jumping() { return gift.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("jump"); }
		static bool Taken(Heart heart) { return !heart.GetComponent<BoxCollider2D>().enabled; }

		[Fact]
		public void TheSeventhHeartFillsTheBarAndTheGiftOpensTheFishTank()
		{
			Level(6);
			var masked = NewHeart("heart", -2);
			// The L_HEARTS_MASK box covers the first heart's spot at x -2, and a tap there does
			// not take that heart.
			var mask = new GameObject("Shelf") { layer = LayerMask.NameToLayer("L_HEARTS_MASK") };
			mask.transform.position = new Vector3(-2, 0, 0);
			mask.AddComponent<BoxCollider2D>();
			var heart = NewHeart("heart", 2);
			Host.Frame();
			Assert.Equal(6, Slots());
			Assert.False(Jumping());

			Tap(-2);
			Assert.False(Taken(masked));
			Tap(2);
			Assert.True(Taken(heart));
			// Taking the seventh heart plays the sound, saves 7 and shows the hearts menu.
			Assert.True(Playing("Get Heart"));
			Assert.Equal(7, PlayerPrefs.GetInt("HEARTS"));
			Assert.True(menu.GetBool("isVisible"));
			Host.Run(1);
			Assert.False(heart.gameObject.activeSelf);
			// After 1 s the heart is hidden at the seventh slot's position and the full bar makes
			// the gift jump.
			Assert.Equal(bar.hearts[6].transform.position, heart.transform.position);
			Assert.Equal(7, Slots());
			Assert.True(Jumping());
			Assert.True(Playing("Win Gift Effect"));

			// With the bar full, the gift goes to the fish tank, sets ShowPickFishMenu, and resets
			// the count and the slots to zero.
			Host.Click(gift.gameObject);
			Assert.Equal(Scene.Fishtank, ScreenManager.currentScene);
			Assert.True(DataManager.Instance.ShowPickFishMenu);
			Assert.Equal(0, PlayerPrefs.GetInt("HEARTS"));
			Assert.Equal(0, Slots());
			Assert.False(Jumping());
		}

		[Fact]
		public void ARestoredFullBarTakesNoMoreHearts()
		{
			Level(7);
			var heart = NewHeart("heart", 2);
			Host.Frame();
			Assert.Equal(7, Slots());
			Assert.True(Jumping());
			// With the bar already at 7, the tap neither disables the heart nor raises the
			// counter.
			Tap(2);
			Host.Run(1);
			Assert.False(Taken(heart));
			Assert.True(heart.gameObject.activeSelf);
			Assert.Equal(7, DataManager.Instance.HeartsCounter);
		}

		[Fact]
		public void ATimedHeartComesBackAfterFiveMinutes()
		{
			Level(0);
			// A heart under HeartsTiming gets a hidden copy next to it, at child index 1, once it
			// is taken.
			var timing = new GameObject("HeartsTiming").AddComponent<HeartsTiming>();
			var heart = NewHeart("heart", 2, timing.transform);
			Host.Frame();
			Tap(2);
			Host.Run(4);
			Assert.Equal(1, PlayerPrefs.GetInt("HEARTS"));
			Assert.True(bar.hearts[0].activeSelf);
			Assert.False(heart.gameObject.activeSelf);
			// 4 s after the tap the menu's isVisible is false again.
			Assert.False(menu.GetBool("isVisible"));
			var copy = timing.transform.GetChild(1).gameObject;
			Assert.False(copy.activeSelf);
			Assert.Equal(heart.transform.parent, copy.transform.parent);

			// The copy is still hidden 294 s after the tap and active by 304 s, in line with the
			// five minutes of the test's name.
			Host.Run(290, 1);
			Assert.False(copy.activeSelf);
			Host.Run(10, 1);
			Assert.True(copy.activeSelf);
			// The copy is at the same point, and taking it raises the count to 2 and fills the
			// second slot.
			Tap(2);
			Host.Run(1);
			Assert.Equal(2, PlayerPrefs.GetInt("HEARTS"));
			Assert.True(bar.hearts[1].activeSelf);
		}

		[Fact]
		public void AHiddenHeartAppearsOnItsObjectsFirstClickOnly()
		{
			Level(0);
			var drawer = new GameObject("Drawer");
			drawer.transform.position = new Vector3(-3, 0, 0);
			drawer.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().Param("toggle", AnimatorControllerParameterType.Bool);
			var anim = drawer.AddComponent<AnimController>();
			// A heart whose name is heart_hidden starts inactive until the drawer's AnimController
			// is clicked.
			var heart = NewHeart("heart_hidden", 2);
			anim.heart = heart.gameObject;
			Host.Frame();
			Assert.False(heart.gameObject.activeSelf);

			Tap(-3);
			Assert.True(heart.gameObject.activeSelf);
			Tap(2);
			// The second tap on the same heart does not count again, so the counter ends at 1.
			Tap(2);
			Host.Run(4);
			Assert.False(heart.gameObject.activeSelf);
			Tap(-3);
			// After the heart has been taken, another drawer click does not bring it back.
			Assert.False(heart.gameObject.activeSelf);
			Assert.Equal(1, DataManager.Instance.HeartsCounter);

			// A tap on the gift box with a bar not yet full only toggles the hearts menu.
			Host.Click(gift.gameObject);
			// With one heart the bar is not full: the click leaves the scene and the count as they
			// are and sets the menu visible.
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			Assert.True(menu.GetBool("isVisible"));
			Assert.Equal(1, DataManager.Instance.HeartsCounter);
		}
	}
}
