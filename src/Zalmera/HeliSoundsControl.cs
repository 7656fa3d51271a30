using UnityEngine;

namespace Zalmera
{
	public class HeliSoundsControl : MonoBehaviour 
	{
		public CommandCenter commandCenter;

		/// <summary>
		/// Forwards the volume to CommandCenter.RotorSounds, which ignores it off the roof.
		/// </summary>
		public void SetSoundsVolume(int volume)
		{
			commandCenter.RotorSounds(volume);
		}
		

	}
}
