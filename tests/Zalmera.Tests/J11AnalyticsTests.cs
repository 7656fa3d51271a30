/*
 * Checks how screen hits reach GoogleAnalyticsV4. One test goes from the menu into play; the other
 * uses a hit object that sets the current screen and an AnalyticsTrackRooms parent whose rooms are
 * scored against the camera. Rooms are logged only while the current screen is not the menu, and
 * only when the nearest room changes.
 */
using UnityEngine;
using Xunit;
using Zalmera.Controller;

namespace Zalmera.Tests
{
	public class J11AnalyticsTests : WorldTest
	{
		GoogleAnalyticsV4 analytics;
		Transform cameraTransform;

		/// <summary>
		/// Two rooms under the tracker: police_office at the origin and garage at x 20.
		/// </summary>
		void GameWithRooms()
		{
			Start.Declare();
			Host.LoadLevel(1);
			analytics = new GameObject("Analytics").AddComponent<GoogleAnalyticsV4>();
			var rooms = new GameObject("Rooms").AddComponent<AnalyticsTrackRooms>();
			new GameObject("police_office").transform.SetParent(rooms.transform);
			var garage = new GameObject("garage");
			garage.transform.position = new Vector3(20, 0, 0);
			garage.transform.SetParent(rooms.transform);
			cameraTransform = Camera.main.transform;
		}

		[Fact]
		public void MenuAndPlayAreLoggedAsScreens()
		{
			Start.Declare();
			Host.LoadLevel(0);
			// Waits at most 30 frames for the menu to log that loading is done.
			for (int i = 0; i < 30 && !Host.Logs.Contains("Loaded"); i++) Host.Frame();
			Host.Click(Start.Menu.PlayButton);
			Host.Run(0.1f);
			Assert.Equal(new[] { "MainMenu", "police_office" }, Object.FindObjectOfType<GoogleAnalyticsV4>().Screens);
		}

		[Fact]
		public void NearestRoomIsLoggedOncePerChangeAndNeverOnTheMenu()
		{
			GameWithRooms();
			var hit = new GameObject("Hit");
			hit.layer = LayerMask.NameToLayer("L_CLICK");
			hit.AddComponent<BoxCollider2D>();
			hit.AddComponent<AnalyticsSendScreenHit>().HitName = "MainMenu";
			// A press and release on the hit object sets the current screen to MainMenu, and while
			// it stays there no room is logged even after 2 s.
			Host.PointerWorld(Vector3.zero, true);
			Host.Frame();
			Host.PointerWorld(Vector3.zero, false);
			Host.Run(2f);
			Assert.Equal("MainMenu", AnalyticsSendScreenHit.currentScreen);
			Assert.Empty(analytics.Screens);

			// Leaving the menu logs the nearest room once.
			AnalyticsSendScreenHit.currentScreen = "police_office";
			Host.Run(3f);
			Assert.Equal(new[] { "police_office" }, analytics.Screens);
			// At x 15 the camera is 5 from the garage and 15 from the police office, so garage is
			// logged next.
			cameraTransform.position = new Vector3(15, 0, -10);
			Host.Run(2f);
			Assert.Equal(new[] { "police_office", "garage" }, analytics.Screens);

			// Without an analytics object a room change still passes.
			Object.DestroyImmediate(analytics.gameObject);
			cameraTransform.position = new Vector3(0, 0, -10);
			// Passes as long as the room change with the analytics object gone throws nothing.
			Host.Run(1.5f);
		}
	}
}
