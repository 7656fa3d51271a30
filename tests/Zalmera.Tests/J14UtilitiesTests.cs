/*
 * Covers small services: the saved ID counter, the screenshot maker, the texture loader, objects
 * kept across level loads and SoundManager's pooled sources. Each test drives one service through
 * Host.Frame and Host.Run and checks its results at the engine level: texture sizes, loaded
 * objects and AudioSource state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Zalmera.Tests
{
	public class J14UtilitiesTests : WorldTest
	{
		/// <summary>
		/// All sources holding that clip, playing or not; sources with no clip are skipped.
		/// </summary>
		static AudioSource[] Sources(string clip)
		{
			return SoundManager.Instance.GetComponents<AudioSource>().Where(s => s.clip != null && s.clip.name == clip).ToArray();
		}

		[Fact]
		public void IdsCountUpAndGoOnFromTheSavedValue()
		{
			// IDs count from 1 on fresh prefs, and a saved 41 makes the next one 42.
			Assert.Equal(new[] { 1, 2, 3 }, new[] { SA_IdFactory.NextId, SA_IdFactory.NextId, SA_IdFactory.NextId });
			PlayerPrefs.SetInt("SA_IdFactory_Key", 41);
			Assert.Equal(42, SA_IdFactory.NextId);
			// Eight characters, each an uppercase letter or a digit.
			Assert.Matches(new Regex("^[A-Z0-9]{8}$"), SA_IdFactory.RandomString);
		}

		[Fact]
		public void ScreenshotReachesItsListenerAtTheEndOfTheFrame()
		{
			// The instance is a single object named after the class.
			var maker = SA_ScreenShotMaker.Instance;
			Assert.Same(maker, SA_ScreenShotMaker.Instance);
			Assert.Equal("SA_ScreenShotMaker", maker.name);
			Texture2D shot = null;
			maker.OnScreenshotReady += t => shot = t;
			// Nothing arrives during the call; the texture comes at the end of the next frame,
			// sized to the screen.
			maker.GetScreenshot();
			Assert.Null(shot);
			Host.Frame();
			Assert.Equal(Screen.width, shot.width);
			Assert.Equal(Screen.height, shot.height);

			// Destroyed while the game runs, it is made again.
			UnityEngine.Object.Destroy(maker.gameObject);
			Host.Frame();
			Assert.True(SA_ScreenShotMaker.Instance != null);
		}

		[Fact]
		public void TextureLoadsFromALocalAddressAndIsNullWhenMissing()
		{
			string path = Path.Combine(Path.GetTempPath(), "zalmera-test.png");
			File.WriteAllBytes(path, Png(64, 32));
			// missing starts non-null, so a null afterwards proves the callback ran with no
			// texture.
			Texture2D loaded = null, missing = new Texture2D(1, 1);
			WWWTextureLoader.Create().OnLoad += t => loaded = t;
			// Loads the served 64 by 32 PNG through the first loader, while the second is sent to
			// a file that does not exist.
			UnityEngine.Object.FindObjectOfType<WWWTextureLoader>().LoadTexture(new Uri(path).AbsoluteUri);
			var second = WWWTextureLoader.Create();
			second.OnLoad += t => missing = t;
			second.LoadTexture(new Uri(path + ".gone").AbsoluteUri);
			Host.Run(0.1f);
			Assert.Equal(64, loaded.width);
			Assert.Equal(32, loaded.height);
			Assert.Null(missing);
		}

		[Fact]
		public void KeptObjectSurvivesALevelLoad()
		{
			Host.Level("a", () => { new GameObject("Kept").AddComponent<KeepObject>(); new GameObject("Plain"); });
			Host.Level("b", () => { });
			Host.LoadLevel(0);
			Host.Frame();
			// Loading level b destroys Plain but keeps the object carrying KeepObject.
			Application.LoadLevel("b");
			Host.Frame();
			Assert.NotNull(GameObject.Find("Kept"));
			Assert.Null(GameObject.Find("Plain"));
		}

		[Fact]
		public void SoundsPlayLoopStopAndReusePooledSources()
		{
			// The looped Siren still plays at half volume after 2 s, while the one-shot Button
			// Press has ended and no source holds its clip.
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Siren", 0.5f, true);
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press");
			Host.Run(2f);
			Assert.True(Sources("Siren").Single().isPlaying);
			Assert.Equal(0.5f, Sources("Siren").Single().volume);
			Assert.Empty(Sources("Button Press"));

			// Made but not started: IsPlaying stays false until Play.
			var first = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Bubbles", 1, false, null, true);
			Assert.False(first.IsPlaying);
			first.Play();
			Host.Run(0.5f);
			Assert.True(first.IsPlaying);
			// Volume is written straight through to the source.
			first.Volume = 0;
			Assert.Equal(0f, Sources("Bubbles").Single().volume);
			Host.Run(0.6f);
			Assert.False(first.IsPlaying);

			var second = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Drip", 1, false, null, true);
			int before = SoundManager.Instance.GetComponents<AudioSource>().Length;
			second.Play();
			// Playing the second sound adds no AudioSource, since a pooled one is reused.
			Assert.Equal(before, SoundManager.Instance.GetComponents<AudioSource>().Length);
			Assert.False(first.IsPlaying);
			second.Stop();
			Assert.False(second.IsPlaying);
		}
	}
}
