/*
 * Active condition that subscribes to a gesture reporter when it is built and calls Evaluate on
 * every Reported event, without inspecting the event arguments. Cleanup removes the handler when a
 * reporter was supplied.
 */
using ConditionsV2;
using Gestures;
using System;

namespace Scripts.AppFlow.Conditions
{
    public class GestureHappenedCondition : AbstractActiveCondition
    {
        private IGestureReporter _gestureReporter;

        public GestureHappenedCondition(IGestureReporter gestureReporter, int resolutionCode = 0) : base(resolutionCode)
        {
            _gestureReporter = gestureReporter;
            _gestureReporter.Reported += GestureReporter_Reported;
        }

        private void GestureReporter_Reported(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_gestureReporter != null)
            {
                _gestureReporter.Reported -= GestureReporter_Reported;
            }
        }
    }
}
