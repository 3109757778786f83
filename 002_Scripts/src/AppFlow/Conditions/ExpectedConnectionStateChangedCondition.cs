/*
 * Active condition driven by an IExpectedConnectionStateTracker. It subscribes when built and
 * calls Evaluate each time the tracker's expected state changes to the configured value.
 * ExpectedConnectionStateTracker raises its event only on a real change, so setting the same state
 * again does not trigger another evaluation.
 */
namespace AppFlow.Conditions
{
    public class ExpectedConnectionStateChangedCondition : ConditionsV2.AbstractActiveCondition
    {
        private ExpectedConnectionState _expectedConnectionState;

        private IExpectedConnectionStateTracker _expectedConnectionStateTracker;

        public ExpectedConnectionStateChangedCondition(IExpectedConnectionStateTracker expectedConnectionStateTracker, ExpectedConnectionState expectedConnectionState, int resolutionCode = 0)
            : base(resolutionCode)
        {
            _expectedConnectionState = expectedConnectionState;
            _expectedConnectionStateTracker = expectedConnectionStateTracker;
            _expectedConnectionStateTracker.ExpectedConnectionStateChanged += ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
        }

        private void ExpectedConnectionStateTracker_ExpectedConnectionStateChanged(object sender, ExpectedConnectionStateArgs e)
        {
            // A switch to any other state is ignored, so leaving the expected state produces no
            // reaction.
            if (_expectedConnectionState == e.State)
            {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_expectedConnectionStateTracker != null)
            {
                _expectedConnectionStateTracker.ExpectedConnectionStateChanged -= ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
            }
        }
    }
}
