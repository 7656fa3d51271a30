using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's one world, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalmera.Tests
{
	// Each test starts from an empty world: no objects, no saved data, no levels.
	public abstract class WorldTest
	{
		protected WorldTest()
		{
			Host.Quiet = true;
			Host.Reset();
		}

		protected static int Plays(string clip) { return SoundManager.Instance.GetComponents<AudioSource>().Count(s => s.isPlaying && s.clip.name == clip); }
		protected static bool Playing(string clip) { return SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip); }

		protected static Sprite NewSprite() { return Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100); }

		// A PNG's signature and header up to its size (below 65536 a side), all the texture stand-in reads.
		protected static byte[] Png(int width, int height)
		{
			var png = new byte[33];
			new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, (byte)(width >> 8), (byte)width, 0, 0, (byte)(height >> 8), (byte)height }.CopyTo(png, 0);
			return png;
		}

		protected static void Press(Vector3 at) { Host.PointerWorld(at, true); Host.Frame(); }
		protected static void Release() { Host.Pointer(Input.mousePosition, false); Host.Frame(); }
	}
}
