using System.Collections.Generic;
using UnityEngine;

namespace Zalmera
{
	/// <summary>
	/// Plays clips loaded by name from Resources on audio sources it keeps on its own object. Made on
	/// first use and kept across level loads.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		public enum SoundType
		{
			Effect
		}

		static SoundManager instance;
		public static SoundManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("SoundManager").AddComponent<SoundManager>();
				}
				return instance;
			}
		}

		// Pooled sources stay and are reused once free; the others serve one play and go when it ends.
		List<AudioSource> pool = new List<AudioSource>();
		List<AudioSource> singles = new List<AudioSource>();
		Dictionary<AudioSource, AudioController> users = new Dictionary<AudioSource, AudioController>();

		void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			for (int i = singles.Count - 1; i >= 0; i--)
			{
				AudioSource source = singles[i];
				if (source.isPlaying) continue;
				singles.RemoveAt(i);
				users[source].audioSource = null;
				users.Remove(source);
				Destroy(source);
			}
		}

		/// <summary>
		/// Plays at once. With overlap false, nothing starts while a clip of that name is still playing.
		/// </summary>
		public void Play(SoundType type, string name, float volume = 1, bool loop = false, bool panEnable = false, bool overlap = true, Transform source = null, bool pooled = false)
		{
			if (!overlap && IsPlaying(name)) return;
			Init(type, name, volume, loop, source, pooled, panEnable).Play();
		}

		/// <summary>
		/// Prepares a sound without playing it.
		/// </summary>
		public AudioController Init(SoundType type, string name, float volume = 1, bool loop = false, Transform source = null, bool pooled = false, bool panEnable = false)
		{
			return new AudioController(Resources.Load<AudioClip>(name), volume, loop, panEnable, source, pooled);
		}

		internal AudioSource Take(AudioController user, bool pooled)
		{
			AudioSource source = pooled ? pool.Find(s => !s.isPlaying) : null;
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
				(pooled ? pool : singles).Add(source);
			}
			AudioController last;
			if (users.TryGetValue(source, out last)) last.audioSource = null;
			users[source] = user;
			return source;
		}

		bool IsPlaying(string name)
		{
			foreach (AudioSource source in users.Keys)
			{
				if (source.isPlaying && source.clip != null && source.clip.name == name) return true;
			}
			return false;
		}
	}
}
