/*
 * Passive condition that compares the tracker's current expected connection state with a fixed
 * value each time IsMet is read. It follows the latest state without subscribing to any event, so
 * cleanup has nothing to release.
 */
namespace AppFlow.Conditions
{
    public class ExpectedConnectionStatePassiveCondition : ConditionsV2.AbstractCondition
    {
        private IExpectedConnectionStateTracker _expectedConnectionStateTracker;

        private ExpectedConnectionState _expectedConnectionState;

        public ExpectedConnectionStatePassiveCondition(IExpectedConnectionStateTracker expectedConnectionStateTracker, ExpectedConnectionState expectedConnectionState)
        {
            _expectedConnectionStateTracker = expectedConnectionStateTracker;
            _expectedConnectionState = expectedConnectionState;
        }

        public override bool IsMet
        {
            get
            {
                // Reflects the intended state stored in the tracker, not whether a connection
                // actually exists.
                return _expectedConnectionState == _expectedConnectionStateTracker.CurrentExpectedConnectionState;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
