/*
 * A condition that fires once per report from the bound turn-away monitor. A report flips a flag,
 * and the next OnCheck returns true, clears the flag and removes the handler. The check after that
 * re-adds the handler and returns false.
 */
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;
using ModulePresentationV2;

namespace FSMConditionTasks
{
    [Category("Sytavan Conditions")]
    /// <summary>
    /// Checks to see if the API has reported a given condition is active
    /// </summary>
    public class PlayerTurnsAwayFromHolocronConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _HolocronTurnAwayProximityReporter;
        bool _turnedAway;
        bool _registered;

        protected override string OnInit()
        {
            RegisterEvent();
            return null;
        }

        private void ForceAwareness_TurnedAway(object sender, EventArgs e)
        {
            _turnedAway = true;
        }

        /// <summary>
        /// Example: after a report, check one returns true and unsubscribes, and check two
        /// subscribes again and returns false. Any report raised between those two checks is not
        /// heard.
        /// </summary>
        protected override bool OnCheck()
        {
            if (!_registered)
            {
                RegisterEvent();
            }
            bool turnedAwy = _turnedAway;
            if (turnedAwy)
            {
                _turnedAway = false;
                UnregisterEvent();
            }

            return turnedAwy;
        }

        public void RegisterEvent()
        {
            _HolocronTurnAwayProximityReporter.value.Reported += ForceAwareness_TurnedAway;
            _registered = true;
        }

        public void UnregisterEvent()
        {
            _HolocronTurnAwayProximityReporter.value.Reported -= ForceAwareness_TurnedAway;
            _registered = false;
        }
    }
}
