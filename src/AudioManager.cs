/*
 * Plays sounds one-shot through one AudioSource that the singleton adds to its own object on
 * Awake.
 */
using UnityEngine;
using Five;

namespace Water
{
	/// <summary>
	/// Plays the game's sounds.
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		private AudioSource source;

		private void Awake()
		{
			source = gameObject.AddComponent<AudioSource>();
		}

		/// <summary>
		/// Needs Awake to have run first, since source is null until then.
		/// </summary>
		public void Play(AudioClip clip)
		{
			source.PlayOneShot(clip);
		}
	}
}
