/*
 * Asks the device for its current audio info once, when this behaviour starts, through the audio
 * updater singleton, which is looked up on first use and cached.
 */
using UnityEngine;

namespace AudioUpdater
{
    public class RequestAudioInfoOnStartBehaviour : MonoBehaviour
    {
        private IAudioUpdaterAdapter _audioUpdaterAdapter;

        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }
                return _audioUpdaterAdapter;
            }
        }

        private void Start()
        {
            AudioUpdaterAdapter.RequestAudioInfo();
        }
    }
}
