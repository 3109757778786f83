/*
 * Plays the configured band sound every time the linked UI slider's value changes, so dragging the
 * slider sends one play request per value change. The listener is added in Awake and removed in
 * OnDestroy, and the app mode adapter singleton is fetched again for every play.
 */
using Connection.Behaviours;
using static Sytavan.ForceBandToy;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class PlayForceBandSoundOnSliderValueChangedBehaviour : MonoBehaviour {

        [SerializeField]
        [Attributes.Require]
        private Slider _slider;
        [SerializeField]
        private AudioPlaybackMode _playbackMode;
        [SerializeField]
        private ushort _soundFileSector = 1422;

        private Connection.IAppModeAdapter AppModeAdapter {
            get {
                return SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance;
            }
        }


        private void Awake() {
            _slider.onValueChanged.AddListener(HandleSliderValueChanged);
    }


        private void HandleSliderValueChanged(float newValue){
            AppModeAdapter.PlayAudioFile(_soundFileSector, _playbackMode);
        }


        private void OnDestroy() {
            // The slider may already be destroyed during teardown, and Unity's null check also
            // covers that case.
            if (_slider != null) {
                _slider.onValueChanged.RemoveListener(HandleSliderValueChanged);
            }
        }

    }

}
