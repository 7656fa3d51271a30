using UnityEngine;

namespace Zalmera
{
	/// <summary>
	/// One sound made by SoundManager.Init: it takes a source from the SoundManager each time it
	/// starts, and keeps it until that source is given to another sound.
	/// </summary>
	public class AudioController
	{
		float volume;
		bool loop, panEnable, pooled;
		Transform source;
		internal AudioSource audioSource;

		internal AudioController(AudioClip clip, float volume, bool loop, bool panEnable, Transform source, bool pooled)
		{
			SoundClip = clip;
			this.volume = volume;
			this.loop = loop;
			this.panEnable = panEnable;
			this.source = source;
			this.pooled = pooled;
		}

		public AudioClip SoundClip { get; set; }

		public float Volume
		{
			get { return volume; }
			set
			{
				volume = value;
				if (audioSource != null) audioSource.volume = value;
			}
		}

		public bool IsPlaying
		{
			get { return audioSource != null && audioSource.isPlaying; }
		}

		public void Play()
		{
			if (audioSource == null) audioSource = SoundManager.Instance.Take(this, pooled);
			audioSource.clip = SoundClip;
			audioSource.volume = volume;
			audioSource.loop = loop;
			// Panned by where the source stands on screen: left edge -1, right edge 1.
			audioSource.panStereo = panEnable && source != null && Camera.main != null
				? Mathf.Clamp(Camera.main.WorldToViewportPoint(source.position).x * 2 - 1, -1, 1) : 0;
			audioSource.Play();
		}

		public void Stop()
		{
			if (audioSource != null) audioSource.Stop();
		}
	}
}
