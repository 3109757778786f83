/*
 * Lets a scene object stand in for the shared sound settings. Every volume and subtitle getter and
 * setter passes straight through to the SoundSettingsSingletonBehaviour instance, which is looked
 * up on first use and then kept.
 */
using Settings;
using UnityEngine;

namespace Scripts.Settings.Persistence {
	public class SoundSettingsDependencyBehaviour : MonoBehaviour, global::Settings.ISoundSettings {

		private global::Settings.ISoundSettings _soundSettings;

		/// <summary>
		/// Resolved lazily, so the singleton need not exist before the first call; if the lookup
		/// returns null, it is tried again on the next call.
		/// </summary>
		private global::Settings.ISoundSettings SoundSettings {
			get {
				if (_soundSettings == null) {
					_soundSettings = SingletonBehaviour<SoundSettingsSingletonBehaviour>.Instance;
				}
				return _soundSettings;
			}
		}

		public float GetMusicVolume() {
			return SoundSettings.GetMusicVolume();
		}

		public float GetSoundFxVolume() {
			return SoundSettings.GetSoundFxVolume();
		}

		public float GetVoiceOverVolume() {
			return SoundSettings.GetVoiceOverVolume();
		}

		/// <summary>
		/// The value is passed on unchanged, so any clamping or range rule belongs to the shared
		/// settings.
		/// </summary>
		public void SetMusicVolume(float normalizedVolume) {
			SoundSettings.SetMusicVolume(normalizedVolume);
		}

		public void SetSoundFxVolume(float normalizedVolume) {
			SoundSettings.SetSoundFxVolume(normalizedVolume);
		}

		public void SetVoiceOverVolume(float normalizedVolume) {
			SoundSettings.SetVoiceOverVolume(normalizedVolume);
		}

		public void SetSubtitlesShown(bool bShowSubtitles) {
			SoundSettings.SetSubtitlesShown(bShowSubtitles);
		}

		public bool GetSubtitlesShown() {
			return SoundSettings.GetSubtitlesShown();
		}
	}
}
