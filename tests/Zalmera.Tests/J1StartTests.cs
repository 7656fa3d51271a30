/*
 * Walks the menu's Play button from a press during loading to entering the game level. Play is
 * refused while loading is unfinished or the parental gate is open; after that it loads 1_game at
 * Ingame with the overlay and the FirstLoading flag set.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zalmera.Model;
using Zalmera.Utils;

namespace Zalmera.Tests
{
	public class J1StartTests : WorldTest
	{
		[Fact]
		public void PlayEntersTheGameOnlyOnceLoadedAndWithNoPopupOpen()
		{
			Start.Declare();
			Host.LoadLevel(0);
			Host.Frame();
			Host.Click(Start.Menu.PlayButton);
			// A press before loading ends hides the menu animation and stays on the menu.
			Host.Run(0.05f);
			Assert.False(Start.Menu.animation.activeSelf);
			Assert.Equal("0_menu", Application.loadedLevelName);

			var seen = new System.Collections.Generic.List<string>();
			// Records the progress text each frame, for at most 30 frames, until loading is
			// logged.
			for (int i = 0; i < 30 && !Host.Logs.Contains("Loaded"); i++) { Host.Frame(); seen.Add(Start.Menu.progress.text); }
			Assert.Contains("Loaded", Host.Logs);
			Assert.Equal(new[] { "60%", "75%" }, seen.Distinct());
			Assert.True(Start.Menu.animation.activeSelf);

			// An open gate blocks Play.
			ParentalControl.Instance.ShowParentalControl(new GameObject("Icon").AddComponent<OpenCrossMarketing>());
			Host.Click(Start.Menu.PlayButton);
			Host.Run(0.1f);
			Assert.Equal("0_menu", Application.loadedLevelName);
			ParentalControl.Instance.HideParentalControl();

			Host.Click(Start.Menu.PlayButton);
			Host.Run(0.1f);
			Assert.Equal("1_game", Application.loadedLevelName);
			Assert.True(Playing("Button Press"));
			Assert.Equal(Scene.Ingame, ScreenManager.currentScene);
			Assert.True(UIController.Instance.IngameOverlay.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("FirstLoading"));
		}
	}
}
