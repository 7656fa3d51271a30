/*
 * Holds a rolling window of recent horizontal scroll deltas. Once the window reaches maxSize, the
 * oldest entry is dropped, and the values are averaged to drive inertia scrolling.
 */
using System.Collections.Generic;

namespace Zalmera.Controller
{
	public class FixedScrollQueue : Queue<float> {
		int maxSize;

		public FixedScrollQueue(int maxSize) {
			this.maxSize = maxSize;
		}

		public bool HasScrollHistory() {
			// Requiring at least three samples also keeps AverageInertia from dividing by a zero
			// Count.
			return Count > 2;
		}

		public float AverageInertia() {
			var sum = 0.0f;
			foreach(var value in this) { sum += value; }

			return sum / Count;
		}

		public void EnqueueFloat(float value) {
			// With maxSize 15, the sixteenth value pushes out the first, so the window stays at
			// 15.
			if(Count == maxSize) { Dequeue(); }

			Enqueue(value);
		}
	}
}
