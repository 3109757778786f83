/*
 * Scene component that builds an audio-update-completed condition around the singleton audio
 * updater adapter, fetching the adapter lazily on first use.
 */
using ConditionsV2;

namespace AudioUpdater
{
    public class AudioUpdateCompletedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        private IAudioUpdaterAdapter _audioUpdaterAdapter;
        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                // The lookup happens once, and later calls return the cached reference.
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }

                return _audioUpdaterAdapter;
            }
        }

        protected override IActiveCondition GetCondition()
        {
            return new AudioUpdateCompletedActiveCondition(AudioUpdaterAdapter);
        }
    }
}
