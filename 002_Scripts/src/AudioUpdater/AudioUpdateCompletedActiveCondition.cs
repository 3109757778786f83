/*
 * Active condition that re-evaluates itself whenever the audio updater adapter reports that an
 * update is complete, and detaches from that event during cleanup.
 */
using ConditionsV2;

namespace AudioUpdater
{
    public class AudioUpdateCompletedActiveCondition : AbstractActiveCondition
    {
        private IAudioUpdaterAdapter _audioUpdaterAdapter;

        public AudioUpdateCompletedActiveCondition(IAudioUpdaterAdapter audioUpdaterAdapter, int resolutionCode = 0) : base(resolutionCode)
        {
            _audioUpdaterAdapter = audioUpdaterAdapter;
            // Subscribing in the constructor requires a non-null adapter. Each instance stays
            // attached until CleanupConditions runs.
            _audioUpdaterAdapter.UpdateComplete += AudioUpdaterAdapter_UpdateComplete;
        }

        private void AudioUpdaterAdapter_UpdateComplete(object sender, System.EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_audioUpdaterAdapter != null)
            {
                _audioUpdaterAdapter.UpdateComplete -= AudioUpdaterAdapter_UpdateComplete;
            }
        }
    }
}
