/*
 * Loads the menu and records the answers of the media-attribution and store-validation services
 * through their events. They check that both services start only after the push service's start-up
 * answer, run once even when it answers again, and map raw results to fixed words.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Zalmera.Tests
{
	public class J13StartupServicesTests : WorldTest
	{
		/// <summary>
		/// Sets the device ID and clears the customer ID before loading, then records each answer
		/// as "media …" or "store …", with a null media source written as "null".
		/// </summary>
		static List<string> Answers(string udid)
		{
			SystemInfo.deviceUniqueIdentifier = udid;
			AppsFlyer.setCustomerUserID(null);
			Start.Declare();
			Host.LoadLevel(0);
			var answers = new List<string>();
			AppsFlyerController.Instance.OnAppsFlyerResponse += s => answers.Add("media " + (s ?? "null"));
			Validation.Instance.OnValidationResponse += s => answers.Add("store " + s);
			return answers;
		}

		[Fact]
		public void EachServiceRunsOnceAfterThePushAnswer()
		{
			var answers = Answers("device-7");
			Host.Frame();
			// Nothing answers in the first frame; both services and the customer ID arrive in the
			// second.
			Assert.Empty(answers);
			Assert.Null(AppsFlyer.CustomerUserID);
			Host.Frame();
			Assert.Equal(new[] { "media null", "store not_recognized" }, answers);
			Assert.Equal("device-7", AppsFlyer.CustomerUserID);

			// The push service answers again: nothing starts twice.
			PushNotificator.Instance.gameObject.SendMessage("Start");
			Host.Run(0.1f);
			Assert.Equal(2, answers.Count);
			// The repeated answer adds no second Manager to the validation object.
			Assert.Single(Validation.Instance.GetComponents<Manager>());
		}

		[Fact]
		public void WithoutListenersTheServicesStillRunToTheEnd()
		{
			Start.Declare();
			Host.LoadLevel(0);
			Host.Run(0.1f);
			Assert.Contains("### VALIDATION - CALLBACK SOURCE STORE: not_recognized", Host.Logs);
			Assert.Contains("### APPS FLYER - DID RECEIVE CONVERSION DATA", Host.Logs);
		}

		[Fact]
		public void ResultsMapToAStoreAndAMediaSource()
		{
			var answers = Answers("device-8");
			var validation = Validation.Instance.gameObject;
			// valid maps to appstore, android to google, amazon to amazon, and anything else or
			// null to not_recognized.
			foreach (var word in new[] { "valid", "android", "amazon", "other", null })
				validation.SendMessage("ValidateCallback", word);
			// A media_source of "ads" passes through, while an empty one or text that is not JSON
			// gives null.
			foreach (var data in new[] { "{\"media_source\":\"ads\"}", "{\"media_source\":\"\"}", "not json" })
				AppsFlyerController.Instance.didReceiveConversionData(data);
			Assert.Equal(new[] { "store appstore", "store google", "store amazon", "store not_recognized", "store not_recognized", "media ads", "media null", "media null" }, answers);
		}
	}
}
