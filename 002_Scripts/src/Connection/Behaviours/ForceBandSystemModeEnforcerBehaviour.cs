using UnityEngine;
using static Sytavan.ForceBandToy;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Utilities;

namespace Connection.Behaviours {
    /// <summary>
    /// Scene wrapper that builds the mode enforcer from the serialized expected and reset modes.
    /// </summary>
    public class ForceBandSystemModeEnforcerBehaviour : MonoBehaviour, ISystemModeEnforcer, ICleanable {

		/// <summary>
		/// Which modes to switch to when the SystemMode is changed. If SystemMode is changed to something not in this list, the enforcer resets to ResetMode and starts over
		/// </summary>
        [SerializeField, Attributes.Require]
        private SystemMode[] _expectedModes;

		/// <summary>
		/// The SystemMode that this enforcer will reset to when it encounters a SystemMode it cannot work with
		/// </summary>
		[SerializeField, Attributes.Require]
        private SystemMode _resetMode;

        private ISystemModeChangeAdapter SystemModeChangeAdapter { get { return ForceBandSystemModeChangeAdapterBehaviour.Instance; } }
        private IConnectionAdapter ConnectionAdapter { get { return AbstractConnectionAdapterBehaviour.Instance; } }

        private ISystemModeEnforcer _systemModeEnforcer;

        private void Awake() {
            // The enforcer is built in Awake and reads both singletons at that point, so they must
            // be initialised before this component's Awake. The mode array is passed as
            // serialized.
            _systemModeEnforcer = new ForceBandSystemModeEnforcer(SystemModeChangeAdapter, ConnectionAdapter, _expectedModes, _resetMode);
        }

        /// <summary>
        /// Throws if called before Awake has built the enforcer.
        /// </summary>
        public void StartEnforcing() {
            _systemModeEnforcer.StartEnforcing();
        }

        public void StopEnforcing() {
            _systemModeEnforcer.StopEnforcing();
        }

        private void OnDestroy() {
            Cleanup();
        }

        /// <summary>
        /// The null check covers destruction of an object whose Awake never ran.
        /// </summary>
        public void Cleanup() {
            if(_systemModeEnforcer != null) {
                _systemModeEnforcer.Cleanup();
            }
        }
    }
}
