/*
 * Supplies an active condition built from the play mode change adapter singleton, a list of
 * expected play modes and the _reverse flag, all passed on unchanged.
 */
using ConditionsV2;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Connection.Behaviours {
    public class PlayModesUnlockedActiveConditionBehaviour : AbstractActiveConditionBehaviour<PlayModesUnlockedActiveCondition> {
        [SerializeField]
        private bool _reverse;

        /// <summary>
        /// Holds five modes by default, used when the inspector leaves the array as initialised.
        /// </summary>
        [Attributes.Require, SerializeField]
        private PlayMode[] _expectedModes = {
            PlayMode.Novice,
            PlayMode.Gunner,
            PlayMode.Marksman,
            PlayMode.General,
            PlayMode.MastersTraining
        };

        private IPlayModeChangeAdapter PlayModeChangeAdapter {
            get {
                return ForceBandPlayModeChangeAdapterBehaviour.Instance;
            }
        }

        protected override IActiveCondition GetCondition() {
            return new PlayModesUnlockedActiveCondition(PlayModeChangeAdapter, _expectedModes, _reverse);
        }
    }
}
