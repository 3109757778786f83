/*
 * An active condition that checks each unlocked play mode query response. It calls Evaluate when
 * every expected mode appears in the response, or, when reversed, when at least one expected mode
 * is missing. Each response is judged on its own and nothing is kept between responses. The
 * handler is attached in the constructor and detached in CleanupConditions.
 */
using ConditionsV2;
using Sytavan;

namespace Connection
{
    public class PlayModesUnlockedActiveCondition : AbstractActiveCondition
    {
        private IPlayModeChangeAdapter _playModeChangeAdapter;
        private ForceBandToy.PlayMode[] _expectedModes;
        private bool _reversed;

        public PlayModesUnlockedActiveCondition(IPlayModeChangeAdapter playModeChangeAdapter, ForceBandToy.PlayMode[] expectedModes, bool reversed, int resolutionCode = 0) : base(resolutionCode) 
        {
            _playModeChangeAdapter = playModeChangeAdapter;
            _playModeChangeAdapter.UnlockedPlayModesResponseReceived += PlayModeChangeAdapter_UnlockedPlayModesResponseReceived;
            _expectedModes = expectedModes;
            _reversed = reversed;
        }

        private void PlayModeChangeAdapter_UnlockedPlayModesResponseReceived(object sender, PlayModeQueryEventArgs e)
        {
            // Example: with expected modes {A, B}, a response {A, B, C} evaluates when not
            // reversed, while a response {A} evaluates only when reversed.
            if (!_reversed)
            {
                if (AllExpectedModesUnlocked(e.PlayModes))
                {
                    Evaluate();
                }    
            }
            else
            {
                if (!AllExpectedModesUnlocked(e.PlayModes))
                {
                    Evaluate();
                }                	
            }
        }

        /// <summary>
        /// checks if all of the expected play modes are also contained in the modes that are received
        /// </summary>
        /// <param name="modes"></param>
        /// <returns></returns>
        private bool AllExpectedModesUnlocked(ForceBandToy.PlayMode[] modes)
        {
            // An empty expected array leaves this true, so a non-reversed condition evaluates on
            // any response and a reversed one never does. The loop stops at the first missing
            // mode.
            bool allExpectedModesUnlocked = true;
            for (int i = 0; i < _expectedModes.Length; ++i)
            {
                if (!ArrayHasPlayMode(modes, _expectedModes[i]))
                {
                    allExpectedModesUnlocked = false;
                    break;
                }
            }

            return allExpectedModesUnlocked;
        }

        /// <summary>
        /// Helper method to determine if an array has a given PlayMode
        /// </summary>
        /// <param name="modes">the array to search through</param>
        /// <param name="expectedMode">the expected mode to look for</param>
        /// <returns></returns>
        private bool ArrayHasPlayMode(ForceBandToy.PlayMode[] modes, ForceBandToy.PlayMode expectedMode)
        {
            // Duplicates in the received array make no difference, because the first match
            // returns.
            for (int i = 0; i < modes.Length; ++i)
            {
                if (modes[i] == expectedMode)
                {
                    return true;
                }
            }

            return false;
        }

        protected override void CleanupConditions()
        {
            if (_playModeChangeAdapter != null)
            {
                _playModeChangeAdapter.UnlockedPlayModesResponseReceived -= PlayModeChangeAdapter_UnlockedPlayModesResponseReceived;
            }
        }
    }
}
