/*
 * Replacement of the sound manager asset: the global sound and music volumes, the indexes of the
 * click sound and the title music, and AudioSource extensions that play at those volumes.
 */
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
	public static class SoundManager
	{
		public static float SoundVolume = 1, MusicVolume = 1;
		/// <summary>Index of the title music among the camera's music sources.</summary>
		public const int BgmInrto = 0;
		/// <summary>Index of the click sound among the camera's sound sources.</summary>
		public const int ClickEffect = 0;

		public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip)
		{
			source.PlayOneShot(clip, SoundVolume);
		}

		public static void PlayLoopingMusicManaged(this AudioSource source, float volumeScale, float fadeSeconds, bool persist)
		{
			source.loop = true;
			source.volume *= volumeScale * MusicVolume;
			source.Play();
		}

		public static void StopLoopingMusicManaged(this AudioSource source)
		{
			source.Stop();
		}
	}
}
