/*
 * A condition that latches true the first time the app-mode adapter reports an audio volume set,
 * and never turns back. It subscribes in its constructor, so only events after creation count.
 * Cleanup unsubscribes.
 */
using Connection;
using ConditionsV2;
using Connection.Behaviours;

namespace Settings
{
    public class ForceBandAudioVolumeChangedPassiveCondition : AbstractCondition
    {
        private IAppModeAdapter _appModeAdapter;
        private bool _audioVolumeSet;

        public ForceBandAudioVolumeChangedPassiveCondition(IAppModeAdapter appModeAdapter)
        {
            _appModeAdapter = appModeAdapter;
            _appModeAdapter.AudioVolumeSet += AppModeAdapter_AudioVolumeSet;
        }

        public override bool IsMet
        {
            get { return _audioVolumeSet; }
        }

        private void AppModeAdapter_AudioVolumeSet(object sender, AudioVolumeReceivedEventArgs e)
        {
            _audioVolumeSet = true;
        }

        protected override void CleanupConditions()
        {
            if (_appModeAdapter != null)
            {
                // Unhooking lets the adapter drop its reference to this condition.
                _appModeAdapter.AudioVolumeSet -= AppModeAdapter_AudioVolumeSet;
            }
        }
    }
}
