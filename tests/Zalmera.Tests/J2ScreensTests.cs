/*
 * Tests camera movement between the game level's screens. GameLevel() loads level 1 at Ingame and
 * returns the camera transform, whose position each test asserts. Screens change by clicking
 * ButtonScene boxes, by holding a character over a NextScene area for a second, through the
 * fishtank's return, the top menu's back button and the reset button. Screen-space drags on empty
 * space scroll and coast the camera within the scene's bounds. Box, Human and Pointer place
 * colliders and move the world pointer one frame at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zalmera.Controller;
using Zalmera.Model;
using Zalmera.Room1;
using Zalmera.Utils;

namespace Zalmera.Tests
{
	public class J2ScreensTests : WorldTest
	{
		// The game level's camera rig from the start, entered at Ingame as OnGameLoaded does.
		static Transform GameLevel()
		{
			Start.Declare();
			Host.LoadLevel(1);
			Host.Frame();
			EventManager.Instance.TriggerChangeScene(Scene.Ingame);
			return Camera.main.transform;
		}

		/// <summary>
		/// A 2 by 2 collider on the named layer, optionally parented.
		/// </summary>
		static GameObject Box(string name, string layer, float x, float y, Transform parent = null)
		{
			var go = new GameObject(name);
			go.layer = LayerMask.NameToLayer(layer);
			go.transform.SetParent(parent);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			return go;
		}

		static ButtonScene SceneButton(Scene scene, float x, float y)
		{
			// Clickable because it sits on the L_CLICK layer.
			var button = Box("To" + scene, "L_CLICK", x, y).AddComponent<ButtonScene>();
			button.sceneName = scene;
			return button;
		}

		// A character with its seat pose's inspector fields; isHuman adds HoverNextScene at start.
		static GameObject Human(float x, float y)
		{
			var go = Box("Human", "L_PICK", x, y);
			// Kept inactive while its fields are set, so its start-up on activation sees them.
			go.SetActive(false);
			go.AddComponent<SpriteRenderer>().sprite = NewSprite();
			go.AddComponent<PickController>().isHuman = true;
			var pose = go.AddComponent<HumanAlternative>();
			pose.hatPlaceHolder = new GameObject("Hats").transform;
			pose.bodyPart = new Bodypart[0];
			go.SetActive(true);
			Host.Frame();
			return go;
		}

		/// <summary>
		/// Moves the world pointer, pressed or not, and lets one frame run.
		/// </summary>
		static void Pointer(float x, float y, bool pressed) { Host.PointerWorld(new Vector3(x, y, 0), pressed); Host.Frame(); }

		static ParseController Parse()
		{
			var parse = new GameObject("ParseController").AddComponent<ParseController>();
			// A file URI to the JSON beside the test binaries.
			parse.url = new Uri(Path.Combine(AppContext.BaseDirectory, "crossmarketing.json")).AbsoluteUri;
			return parse;
		}

		[Fact]
		public void ButtonsAndAHeldCharacterMoveTheCameraBetweenScreens()
		{
			var cam = GameLevel();
			SceneButton(Scene.Garage, 3, -3);
			var toFishtank = SceneButton(Scene.Fishtank, 53, -3);
			var tank = new GameObject("Fishtank").AddComponent<UIFishtank>();
			tank.buttons = new GameObject("PrizeButtons");

			// A press and release on the garage button switch to Garage, remember Ingame as the
			// previous scene, move the camera to x 50 and play the button sound once.
			Pointer(3, -3, true);
			Pointer(3, -3, false);
			Assert.Equal(Scene.Garage, ScreenManager.currentScene);
			Assert.Equal(Scene.Ingame, DataManager.Instance.PrevScene);
			Assert.Equal(new Vector3(50, 0, -10), cam.position);
			Assert.True(UIController.Instance.IngameOverlay.activeSelf);
			Assert.Equal(1, Plays("Button Press"));

			// The fishtank swaps the Ingame overlay for its own and hides the prize buttons.
			Pointer(53, -3, true);
			Pointer(53, -3, false);
			Assert.Equal(new Vector3(100, 0, -10), cam.position);
			Assert.True(UIController.Instance.FishtankOverlay.activeSelf && !UIController.Instance.IngameOverlay.activeSelf);
			Assert.False(tank.buttons.activeSelf);
			tank.ReturnToPreviousScene();
			Assert.Equal(Scene.Garage, ScreenManager.currentScene);
			Assert.Equal(Scene.Fishtank, DataManager.Instance.PrevScene);
			// Back in the garage, the camera stands at x 60, not at the 50 reached by the button.
			Assert.Equal(60, cam.position.x);

			// A character held over the NextScene part of a scene arrow for a second takes the view there.
			Box("NextScene", "L_INTERACT", 62, 2, toFishtank.transform).tag = "NextScene";
			// The same arrow now leads to the Roof.
			toFishtank.sceneName = Scene.Roof;
			Human(58, 2);
			// Press on the character at x 58, then carry it over the NextScene area at x 62.
			Pointer(58, 2, true);
			Pointer(62, 2, true);
			// Held 1.1 s, past the one-second countdown.
			Host.Run(1.1f);
			Assert.Equal(Scene.Roof, ScreenManager.currentScene);
			Assert.Equal(new Vector3(10, 20, -10), cam.position);
		}

		static void Drag(float fromX, float toX, int frames)
		{
			// Starts pressed at screen (fromX, 360) and moves evenly over frames: Drag(640, 280,
			// 5) steps 72 px a frame through 568, 496, 424, 352 and 280.
			Host.Pointer(new Vector2(fromX, 360), true);
			Host.Frame();
			for (int i = 1; i <= frames; i++) { Host.Pointer(new Vector2(fromX + (toX - fromX) * i / frames, 360), true); Host.Frame(); }
		}

		[Fact]
		public void DragOnEmptySpaceScrollsInsideTheAreaAndCoasts()
		{
			var cam = GameLevel();
			// A 360 px drag to the left moves the view 5 units to the right.
			Drag(640, 280, 5);
			Assert.Equal(5, cam.position.x, 3);
			Host.Pointer(new Vector2(280, 360), false);
			Host.Frame();
			float step = 1, x = cam.position.x;
			// After release the view coasts right, by at least 1e-4 a frame for the first ten
			// frames, with each step no larger than the one before and the first at most 1.
			for (int i = 0; i < 30; i++, x = cam.position.x) { Host.Frame(); Assert.InRange(cam.position.x - x, i < 10 ? 1e-4f : 0, step); step = cam.position.x - x; }
			Host.Run(1);
			// The coast has stopped within the extra second.
			Assert.Equal(x, cam.position.x);

			// The view never leaves the scene's area, nor coasts out of it.
			Drag(2000, -200, 20);
			Host.Pointer(new Vector2(-200, 360), false);
			Host.Run(0.5f);
			// A long drag left and release stop at the right edge, x 30, coasting included.
			Assert.Equal(new Vector3(30, 0, -10), cam.position);
			Drag(-200, 2000, 20);
			// Dragged the other way, the view stops at x 0.
			Assert.Equal(0, cam.position.x);

			// A press on a character drags it, not the view.
			Host.Pointer(new Vector2(2000, 360), false);
			Host.Run(0.5f);
			Human(0, 0);
			// The drag starts on the character placed at the origin, so the camera does not move.
			Drag(640, 500, 3);
			Assert.Equal(0, cam.position.x);
		}

		[Fact]
		public void LeavingOrReleasingTheNextSceneAreaCancelsTheChange()
		{
			GameLevel();
			// The NextScene area at x 4 hangs under the button to Garage.
			Box("NextScene", "L_INTERACT", 4, 2, SceneButton(Scene.Garage, 3, -3).transform).tag = "NextScene";
			Human(0, 2);
			// Time spent over the area: 0.5 s, then out for 1 s, back for 0.5 s, then released; it
			// never reaches one unbroken second, so the scene stays Ingame.
			Pointer(0, 2, true);
			Pointer(4, 2, true);
			Host.Run(0.5f);
			Pointer(0, 2, true);
			Host.Run(1);
			Pointer(4, 2, true);
			Host.Run(0.5f);
			Pointer(4, 2, false);
			Host.Run(1);
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);

			// Held on again, the countdown starts afresh.
			Pointer(4, 2, true);
			// 0.8 s is too short, while 1.1 s in all completes the change.
			Host.Run(0.8f);
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			Host.Run(0.3f);
			Assert.Equal(Scene.Garage, ScreenManager.currentScene);
		}

		[Fact]
		public void BackButtonBringsTheMenuAndReloadsCrossMarketing()
		{
			var cam = GameLevel();
			new GameObject("Analytics").AddComponent<GoogleAnalyticsV4>();
			var parse = Parse();
			// The back button's target is the menu.
			UIController.Instance.gameObject.AddComponent<UITopMenu>().nextScene = Scene.Menu;
			var back = new GameObject("Back").AddComponent<UIButton>();
			back.Type = ButtonType.BackTopMenu;
			var gift = new GameObject("Gift").AddComponent<UIButton>();
			gift.Type = ButtonType.GiftBox;
			// Gives ParseController time to load its games and the banner.
			Host.Run(0.05f);
			int games = parse.Games.Count;
			Assert.True(games > 1 && parse.BannerDownloaded);

			// The gift button neither changes the scene nor logs a screen.
			Host.Click(gift.gameObject);
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			Assert.Empty(GoogleAnalyticsV4.Instance.Screens);

			// Back goes to the menu at x -40, shows its overlay, logs MainMenu once and clears
			// ParseController's games and banner.
			Host.Click(back.gameObject);
			Assert.Equal(Scene.Menu, ScreenManager.currentScene);
			Assert.Equal(-40, cam.position.x);
			Assert.True(UIController.Instance.MenuOverlay.activeSelf);
			Assert.Equal(new[] { "MainMenu" }, GoogleAnalyticsV4.Instance.Screens);
			Assert.True(parse.Games.Count == 0 && !parse.BannerDownloaded);
			// One frame later the games and banner have been loaded again.
			Host.Frame();
			Assert.True(parse.Games.Count == games && parse.BannerDownloaded);
		}

		[Fact]
		public void ResetReloadsTheLevelAndPlaysTheRemakeSoundOnce()
		{
			// Level 1_game holds only the reset button.
			Host.Level("1_game", () => new GameObject("Reset").AddComponent<UIResetScene>());
			var parse = Parse();
			Host.LoadLevel(0);
			Host.Run(0.1f);
			// No remake sound plays on a normal load.
			Assert.Equal(0, Plays("Remake House v4"));
			Assert.True(parse.BannerDownloaded);

			var reset = UnityEngine.Object.FindObjectOfType<UIResetScene>();
			reset.ResetScene();
			// Reset clears the banner at once.
			Assert.False(parse.BannerDownloaded);
			Host.Frame();
			// A destroyed Unity object converts to false, so after a frame the reset button is
			// gone with the old level.
			Assert.False(reset);
			Host.Run(0.1f);
			// The reload plays the remake sound exactly once and fetches the banner again.
			Assert.Equal(1, Plays("Remake House v4"));
			Assert.True(parse.BannerDownloaded);
		}
	}
}
