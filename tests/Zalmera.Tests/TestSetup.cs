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
	}
}
