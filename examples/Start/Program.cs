// The start: does Unity's part for the first two levels (the menu and "1_game"), then plays through to the game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zalmera;
using Zalmera.Controller;
using Zalmera.Utils;

public static class Start
{
	/// <summary>
	/// Set by MenuLevel; the loop's Menu test uses Unity's bool conversion, which is false while
	/// the menu is null or destroyed.
	/// </summary>
	public static MainMenu Menu;

	public static void Main()
	{
		Host.Quiet = true;
		// Runs first so the levels are registered and the layer names exist before level 0 loads
		// and GameLevel calls LayerMask.GetMask, which gives 0 for an unknown name.
		Declare();
		Host.LoadLevel(0);
		string shown = null;
		// Runs at most 120 frames and leaves early once Host.Logs contains "Loaded"; the line
		// after the loop reports which way it ended.
		for (int frame = 0; frame < 120 && !Host.Logs.Contains("Loaded"); frame++)
		{
			Host.Frame();
			// Prints only while the label is active and its text differs from the last one
			// printed; the assignment inside the call records the new text.
			if (Menu && Menu.progress.gameObject.activeSelf && Menu.progress.text != shown) Console.WriteLine("Progress " + (shown = Menu.progress.text));
		}
		Console.WriteLine(Host.Logs.Contains("Loaded") ? "Loaded" : "The game level did not load");
		Host.Click(Menu.PlayButton);
		Console.WriteLine("Play pressed");
		Host.Run(0.2f);
		Console.WriteLine("Level " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\"");
		// Take adds AudioSources to the SoundManager's own object, so this lists what is playing
		// there; if no manager exists yet, Instance makes an empty one and nothing is printed.
		foreach (var source in SoundManager.Instance.GetComponents<AudioSource>().Where(s => s.isPlaying)) Console.WriteLine("Sound \"" + source.clip.name + "\"");
		// currentScene is static, so this shows the scene of the last change event, or the enum's
		// default value if none came.
		Console.WriteLine("Screen " + ScreenManager.currentScene);
	}

	// The level list, the layer names and the sorting layers, as the project settings declare them.
	public static void Declare()
	{
		Host.Level("0_menu", MenuLevel);
		Host.Level("1_game", GameLevel);
		string[] layers = { "L_PICK", "L_INTERACT", "L_FREEZE", "L_CLICK", "L_HEARTS", "L_HEARTS_MASK" };
		// Layers 0 to 7 are Unity's built-in ones, so these names take 8 to 13, from L_PICK at 8
		// to L_HEARTS_MASK at 13.
		for (int i = 0; i < layers.Length; i++) Host.Layers[8 + i] = layers[i];
		Host.SortingLayers = new[] { "Default", "S_ACTIVE", "S_PICK", "S_DRAG", "Dragging", "UI" };
	}

	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent == null ? null : parent.transform);
		go.SetActive(active);
		return go;
	}

	static Text Label(GameObject parent, string name) { return Child(parent, name).AddComponent<Text>(); }

	/// <summary>
	/// Objects made here are active at once, so their components wake as they are added, before the
	/// fields assigned after them.
	/// </summary>
	static void MenuLevel()
	{
		var services = new GameObject("Services");
		services.AddComponent<KeepObject>();
		services.AddComponent<GoogleAnalyticsV4>();
		new GameObject("PushNotificator").AddComponent<PushNotificator>();
		new GameObject("AppsFlyerTrackerCallbacks").AddComponent<AppsFlyerController>();
		new GameObject("Validation").AddComponent<Validation>();
		new GameObject("StartUp").AddComponent<StartUp>();
		new GameObject("OnGameLoaded").AddComponent<OnGameLoaded>();

		var popups = new GameObject("Popups");
		var gate = Child(popups, "ParentalControl");
		var parental = gate.AddComponent<ParentalControl>();
		parental.question = Label(gate, "Question");
		parental.TryAgain = Label(gate, "TryAgain");
		parental.answer1 = Label(gate, "Answer1");
		parental.answer2 = Label(gate, "Answer2");
		parental.answer3 = Label(gate, "Answer3");
		parental.Fade = Child(popups, "Fade", false);
		Child(popups, "UpdateDialog").AddComponent<UpdateDialog>();
		var parse = new GameObject("ParseController").AddComponent<ParseController>();
		// Set before the next frame's Start pass, where ParseController's Start begins the load,
		// so the request uses this file URI in the program folder.
		parse.url = new Uri(Path.Combine(AppContext.BaseDirectory, "crossmarketing.json")).AbsoluteUri;

		var menuObject = new GameObject("MainMenu");
		// Kept inactive until every field is assigned, so MainMenu's Awake and OnEnable run only
		// at SetActive(true) below.
		menuObject.SetActive(false);
		Menu = menuObject.AddComponent<MainMenu>();
		Menu.PlayButton = Child(menuObject, "PlayButton");
		Menu.PlayButton.AddComponent<SpriteRenderer>();
		Menu.PlayButton.AddComponent<Button>().onClick.AddListener(Menu.PlayButtonPressed);
		Menu.progress = Label(menuObject, "Progress");
		Menu.loadingBar = Child(menuObject, "LoadingBar");
		Menu.animation = Child(menuObject, "Animation", false);
		menuObject.SetActive(true);
	}

	static void GameLevel()
	{
		var cameraObject = new GameObject("Main Camera");
		// The MainCamera tag lets Camera.main find this camera, which AudioController's panning
		// and Utilities.MousePosition rely on.
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.SetActive(false);
		cameraObject.AddComponent<Camera>();
		var screens = cameraObject.AddComponent<ScreenManager>();
		// When minX equals maxX the camera is pinned, as for Menu and Fishtank. For example,
		// entering Garage from x 12 clamps x to 50 with y 0.
		screens.areas = new[]
		{
			new ScreenManager.SceneArea { scene = Zalmera.Model.Scene.Menu, minX = -40, maxX = -40 },
			new ScreenManager.SceneArea { scene = Zalmera.Model.Scene.Ingame, minX = 0, maxX = 30 },
			new ScreenManager.SceneArea { scene = Zalmera.Model.Scene.Garage, minX = 50, maxX = 60 },
			new ScreenManager.SceneArea { scene = Zalmera.Model.Scene.Roof, minX = 0, maxX = 10, y = 20 },
			new ScreenManager.SceneArea { scene = Zalmera.Model.Scene.Fishtank, minX = 100, maxX = 100 },
		};
		var input = cameraObject.AddComponent<InputManager>();
		// With Declare's numbering, L_PICK (layer 8) gives the mask 256, L_CLICK (11) gives 2048,
		// L_HEARTS 4096 and L_HEARTS_MASK 8192.
		input.pickLayer = LayerMask.GetMask("L_PICK");
		input.clickLayer = LayerMask.GetMask("L_CLICK");
		input.heartsLayer = LayerMask.GetMask("L_HEARTS");
		input.heartsMaskLayer = LayerMask.GetMask("L_HEARTS_MASK");
		cameraObject.SetActive(true);

		var canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		var ui = canvas.AddComponent<UIController>();
		// All three overlays start hidden; ScreenManager turns on the one that matches each new
		// scene.
		ui.IngameOverlay = Child(canvas, "IngameOverlay", false);
		ui.FishtankOverlay = Child(canvas, "FishtankOverlay", false);
		ui.MenuOverlay = Child(canvas, "MenuOverlay", false);
		canvas.SetActive(true);
	}
}
