/*
 * Active condition that subscribes to a connection reporter and calls Evaluate on every connection
 * state change, whatever the new state is. It does no filtering by state. Cleanup unsubscribes
 * when a reporter was given.
 */
using Scripts.Connection;

namespace Scripts.AppFlow.Conditions
{
    public class RobotConnectedCondition : ConditionsV2.AbstractActiveCondition
    {
        private IConnectionReporter _robotReporter;

        public RobotConnectedCondition(IConnectionReporter robotReporter, int resolutionCode = 0) : base(resolutionCode)
        {
            _robotReporter = robotReporter;
            _robotReporter.ConnectionStateChanged += RobotReporter_ConnectionStateChanged;
        }

        private void RobotReporter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_robotReporter != null)
            {
                _robotReporter.ConnectionStateChanged -= RobotReporter_ConnectionStateChanged;
            }
        }
    }
}
