/*
 * Relays an audio updater's failure as a monitor report: Awake subscribes to AudioUpdateFailed,
 * and each failure calls OnReported with empty arguments until OnDestroy unsubscribes.
 */
using System;
using AudioUpdater;
using ModulePresentationV2;
using UnityEngine;

namespace AudioUploading
{
	public class ReportOnAudioUploadFailedBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField]
		private StartAudioUpdaterWithProvidedLanguageBehaviour _audioUpdaterStarter;

		private void Awake()
		{
			_audioUpdaterStarter.AudioUpdateFailed += _audioUpdaterStarter_AudioUpdateFailed;
		}

		private void _audioUpdaterStarter_AudioUpdateFailed(object sender, EventArgs e)
		{
			OnReported(EventArgs.Empty);
		}

		private void OnDestroy()
		{
			// A destroyed starter compares equal to null, so this skips unsubscribing from it.
			if (_audioUpdaterStarter != null)
			{
				_audioUpdaterStarter.AudioUpdateFailed -= _audioUpdaterStarter_AudioUpdateFailed;
			}
		}
	}
}
