/*
 * Plays an AudioSource on request.
 */
using UnityEngine;

namespace Scripts.Effects
{
	public class PlayAudioBehaviour : MonoBehaviour
	{
		public AudioSource _audio;

		[SerializeField]
		private bool _interuptSound = true;

		public void PlayAudio()
		{
			// Plays if the source is idle, or always when interruption is on; playing restarts the
			// clip.
			if (!_audio.isPlaying || _interuptSound)
			{
				_audio.Play();
			}
		}
	}
}
