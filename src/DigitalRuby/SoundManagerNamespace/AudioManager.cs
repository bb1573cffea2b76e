using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace {
	public class AudioManager : MonoBehaviour {
		public AudioSource[] SoundAudioSources, MusicAudioSources;
		// Use this for initialization
		void Start() {
		}

		/// <summary>
		/// 효과음 재생
		/// </summary>
		public void PlaySound(int index) {
			SoundAudioSources[index].PlayOneShotSoundManaged(SoundAudioSources[index].clip);
		}

		/// <summary>
		/// 배경음 재생
		/// </summary>
		public void PlayMusic(int index) {
			if (!MusicAudioSources[index].isPlaying) {
				MusicAudioSources[index].volume = 0.5f;
				MusicAudioSources[index].PlayLoopingMusicManaged(1.0f, 1.0f, true);
			}
		}

		/// <summary>
		/// 재생중인 배경음 중지
		/// </summary>
		public void StopMusic(int index) {
			MusicAudioSources[index].StopLoopingMusicManaged();
		}
	}
}
