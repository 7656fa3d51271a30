/*
 * Sets up the menu level with an interstitial advert pop-up, the parental-control gate and one
 * cross-promotion icon per game plus a banner. It checks which branch a tap on an icon takes and
 * which store link a correct gate answer opens. Menu() selects the store, serves two local PNGs as
 * advert images, loads level 0 and returns the icons in ParseController's game order. Answer reads
 * the gate's sum question to press a right or wrong button. The store selection and LastImageName
 * are static and shared across tests, which is why Dispose resets the store.
 */
using System.Collections.Generic;
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Zalmera.Tests
{
	public class J12CrossPromoTests : WorldTest, System.IDisposable
	{
		/// <summary>
		/// Set by Menu and read by the tests that follow it.
		/// </summary>
		static InterstitialController ads;

		/// <summary>
		/// xUnit disposes each test's instance afterwards, so every test starts with AppStore
		/// selected.
		/// </summary>
		public void Dispose() { General.SelectedStore = General.Store.AppStore; }

		// The menu level plus the advert pop-up and the cross-promotion buttons: one icon per game and a banner.
		static OpenCrossMarketing[] Menu(General.Store store)
		{
			General.SelectedStore = store;
			// Cleared before the level loads, so a link made later names only an image shown in
			// this test.
			InterstitialController.LastImageName = string.Empty;
			// The advert images are served from a folder on this machine.
			string dir = System.IO.Directory.CreateTempSubdirectory().FullName;
			// Both images are 64 by 32, the width the advert's sprite is checked against.
			foreach (var image in new[] { "firestation_1.png", "firestation_2.png" }) System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, image), Png(64, 32));
			// A file URI with a trailing slash, so an image name appended to it forms its full
			// address.
			InterstitialController.PreviewUrl = new System.Uri(dir + "/").AbsoluteUri;
			Start.Declare();
			Host.LoadLevel(0);
			// The pop-up stays inactive while it is wired, and is switched on only once its fields
			// are set.
			var go = Child(GameObject.Find("Popups"), "Interstitial", false);
			ads = go.AddComponent<InterstitialController>();
			ads.Interstitial = Child(go, "Advert", false);
			ads.Interstitial.AddComponent<Image>();
			ads.Interstitial.AddComponent<Button>();
			ads.LoadingImage = Child(go, "Loading", false);
			ads.Fade = Child(go, "Fade", false);
			go.SetActive(true);
			var cross = new GameObject("CrossMarketing");
			cross.AddComponent<CrossMarketingController>();
			var buttons = Child(cross, "Buttons", true);
			// Gives ParseController time to load its game list before the icons are built from it.
			Host.Run(0.1f);
			var games = Singleton<ParseController>.instance.Games;
			// One icon per game in list order, with a banner for the first game appended last.
			return games.Select(g => Icon(buttons, g, false)).Append(Icon(buttons, games[0], true)).ToArray();
		}

		static GameObject Child(GameObject parent, string name, bool active)
		{
			var go = new GameObject(name);
			// A null parent makes a root object.
			go.transform.SetParent(parent == null ? null : parent.transform);
			go.SetActive(active);
			return go;
		}

		static OpenCrossMarketing Icon(GameObject parent, games_id game, bool banner)
		{
			var go = Child(parent, game.name, true);
			// Each icon gets an inactive Installed child.
			Child(go, "Installed", false);
			var icon = go.AddComponent<OpenCrossMarketing>();
			icon.GameID = game;
			icon.IsBanner = banner;
			return icon;
		}

		/// <summary>
		/// The gate counts as open while its object is active.
		/// </summary>
		static bool GateOpen { get { return ParentalControl.Instance.gameObject.activeSelf; } }

		static void Answer(bool right)
		{
			var p = ParentalControl.Instance;
			// Sums the question's terms: "3+4=?" trims to "3+4", splits to 3 and 4 and gives "7".
			string sum = p.question.text.TrimEnd('=', '?').Split('+').Sum(int.Parse).ToString();
			// Presses the first button whose match with the sum equals right, so false picks the
			// first wrong answer; button 3 is taken when neither of the first two qualifies.
			if ((p.answer1.text == sum) == right) p.ClickedButton1();
			else if ((p.answer2.text == sum) == right) p.ClickedButton2();
			else p.ClickedButton3();
		}

		/// <summary>
		/// A click, then 0.1 s for downloads and pop-ups to settle.
		/// </summary>
		static void Tap(OpenCrossMarketing icon)
		{
			Host.Click(icon.gameObject);
			Host.Run(0.1f);
		}

		[Fact]
		public void TheAdvertShowsAndItsInstallAsksTheGateWhoseRightAnswerOpensTheStore()
		{
			var icons = Menu(General.Store.PlayStore);
			// The update dialog stays hidden when this game's version needs no update.
			Assert.False(UpdateDialog.instance.gameObject.activeSelf);
			// With internet and no install, a game icon shows the advert before any gate.
			Tap(icons[1]);
			Assert.True(ads.Interstitial.activeSelf && !GateOpen);
			Assert.Equal(64, ads.Interstitial.GetComponent<Image>().sprite.rect.width);
			string image = InterstitialController.LastImageName;
			Assert.StartsWith("firestation_", image);

			ads.InstallClicked();
			Assert.True(GateOpen && ParentalControl.Instance.current == icons[1]);
			string asked = ParentalControl.Instance.question.text;
			// A wrong answer shows TryAgain, asks a new question and opens nothing.
			Answer(false);
			Assert.True(ParentalControl.Instance.TryAgain.gameObject.activeSelf);
			Assert.NotEqual(asked, ParentalControl.Instance.question.text);
			Assert.Empty(Host.OpenedUrls);
			Answer(true);
			// The tracked link carries c=icon and the shown image's name as af_sub1.
			Assert.Equal(new[] { "https://app.appsflyer.com/example.firestation?pid=example.police&c=icon&af_sub1=" + image }, Host.OpenedUrls);
			Assert.False(GateOpen || ParentalControl.Instance.Fade.activeSelf);

			// Close shrinks the advert, then hides it.
			ads.CloseInterstitial();
			Host.Run(0.6f);
			Assert.False(ads.Interstitial.activeSelf);
			// The advert is left scaled to 0.75 once it is hidden.
			Assert.Equal(new Vector3(0.75f, 0.75f, 1f), ads.Interstitial.transform.localScale);

			// A failed download falls back to the gate.
			InterstitialController.PreviewUrl += "gone/";
			Tap(icons[1]);
			Assert.Contains("Error downloading Interstitial image. Opening parental control", Host.Logs);
			Assert.True(GateOpen && !ads.Interstitial.activeSelf);
		}

		[Fact]
		public void ATapTakesTheFirstBranchThatApplies()
		{
			// Before the menu is loaded, a tap on an icon with an empty game record logs nothing.
			Host.Click(Icon(Child(null, "Icons", true), new games_id(), false).gameObject);
			Assert.Empty(Host.Logs);

			var icons = Menu(General.Store.PlayStore);
			// An installed game is launched even with no internet, so the install check comes
			// first.
			Host.InstalledPackages.Add("example.firestation");
			Application.internetReachability = NetworkReachability.NotReachable;
			Tap(icons[1]);
			Assert.Equal(new[] { "example.firestation" }, Host.StartedActivities);

			// Not installed and offline: a native "No Internet detected" pop-up opens instead of
			// the gate.
			Tap(icons[2]);
			Assert.True(MobileNativePopups.IsOpen && !GateOpen);
			Assert.Equal("No Internet detected", MobileNativePopups.LastTitle);
			MobileNativePopups.PressButton();

			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// Online with 512 MB of memory, the tap goes straight to the gate and no advert is
			// shown.
			SystemInfo.systemMemorySize = 512;
			Tap(icons[2]);
			Assert.True(GateOpen);
			Assert.DoesNotContain("SHOW interstitial", Host.Logs);

			ParentalControl.Instance.HideParentalControl();
			SystemInfo.systemMemorySize = 2048;
			Host.InstalledPackages.Clear();
			// A store value outside the enum logs an error and still opens the gate.
			General.SelectedStore = (General.Store)7;
			Tap(icons[2]);
			Assert.Contains("### SelectedStore is incorrect!!", Host.Logs);
			Assert.True(GateOpen);
		}

		[Fact]
		public void StoreLinksNameTheSourceTheAdvertOrTheStorePage()
		{
			var icons = Menu(General.Store.AppStore);
			// 512 MB skips the advert, so each tap below goes straight to the gate.
			SystemInfo.systemMemorySize = 512;
			InterstitialController.LastImageName = "firestation_1.png"; // as a shown advert leaves it
			Tap(icons[3]);
			Assert.Equal("Fire Station", icons[3].GameID.name);
			Assert.False(Singleton<ParseController>.instance.BannerDownloaded);
			Answer(true);
			// A second banner, for the game of icons[2].
			var second = Icon(icons[3].transform.parent.gameObject, icons[2].GameID, true);
			Tap(second);
			Assert.Equal("Farm", second.GameID.name);
			Answer(true);

			General.SelectedStore = General.Store.PlayStore;
			Tap(second);
			Answer(true);
			General.SelectedStore = General.Store.AmazonUnderground;
			Tap(icons[1]);
			Answer(true);
			new GameObject("Test").AddComponent<AppstoreTestScene>().OnButtonClick("ViewApp");
			// Each right answer opens one link, so the list follows the taps in order and ends
			// with AppstoreTestScene's ViewApp link.
			Assert.Equal(new[] {
				"https://app.appsflyer.com/id100000002?pid=example.police&c=banner&af_sub1=firestation_1.png",
				"https://example.com/farm/ios", "market://details?id=example.farm",
				"https://example.com/firestation/amazon", "market://details?id=com.example.app" }, Host.OpenedUrls);
		}

		[Fact]
		public void ANewerVersionOfThisGameShowsTheUpdateDialogWhichBlocksPlay()
		{
			// An older version than the game data lists for this store, so an update is offered.
			Application.version = "0.9";
			Menu(General.Store.AmazonUnderground);
			Host.Run(0.3f);
			Assert.Contains("Loaded", Host.Logs);
			// Play is blocked while the dialog shows, and the menu level stays loaded.
			Host.Click(Start.Menu.PlayButton);
			Host.Run(0.1f);
			Assert.True(UpdateDialog.instance.gameObject.activeSelf);
			Assert.Equal("0_menu", Application.loadedLevelName);
			UpdateDialog.instance.UpdateClicked();
			Assert.Equal(new[] { "https://example.com/police/amazon" }, Host.OpenedUrls);
			// Once the dialog is closed, Play loads the game level.
			UpdateDialog.instance.Close();
			Host.Click(Start.Menu.PlayButton);
			Host.Run(0.1f);
			Assert.Equal("1_game", Application.loadedLevelName);
		}

		[Fact]
		public void EachStoreReadsItsOwnFields()
		{
			// Every field holds a value of its own, so a lookup's answer names the field it read.
			var game = new games_id();
			var fields = typeof(games_id).GetFields();
			for (int i = 0; i < fields.Length; i++)
				fields[i].SetValue(game, fields[i].FieldType == typeof(string) ? fields[i].Name : fields[i].FieldType == typeof(float) ? (object)(float)i : fields[i].FieldType == typeof(int) ? i : (object)new List<string>());
			// Maps a returned value back to the field holding it; boxed int and float never
			// compare equal, and each list matches only its own instance.
			System.Func<object, string> read = v => fields.First(f => f.GetValue(game).Equals(v)).Name;
			string[] expected = {
				"game_bundle ios_url AppIDiOS Interstitials_iOS version_update iOS_banner_priority example.police",
				"game_bundle android_url AppIDAndroid Interstitials_android version_update_android android_banner_priority example.police",
				"amazon_bundle_paid amazon_url_paid AppIDAmazon_paid Interstitials_amazon_paid version_update_amazon_paid amazon_banner_priority_paid example.police",
				"amazon_bundle amazon_url AppIDAmazon Interstitials_amazon version_update_amazon amazon_banner_priority example.police.underground" };
			for (int s = 0; s < expected.Length; s++)
			{
				// Row s lists what the store whose enum value is s reads: bundle, URL, app ID,
				// interstitials, update version, then the banner-priority key and bundle ID
				// exactly as returned.
				General.SelectedStore = (General.Store)s;
				Assert.Equal(expected[s], string.Join(" ", read(General.GetBundle(game)), read(General.GetUrl(game)), read(General.GetAppID(game)),
					read(General.GetInterstitials(game)), read(General.GetVersionUpdate(game)), General.GetBannerPriority(), General.GetBundleID()));
			}
		}
	}
}
