/*
 * Passive condition that is met while the ForceBandSystemModeChangeAdapterBehaviour singleton
 * reports the expected system mode, compared fresh on each query. The singleton is captured once
 * in the constructor. No events are used, so cleanup has nothing to do.
 */
using ConditionsV2;
using static Sytavan.ForceBandToy;

namespace Scripts.AppFlow.Conditions
{
    internal class ForceBandModePassiveCondition : AbstractCondition
    {
        private SystemMode _expectedState;

        private global::Connection.Behaviours.ForceBandSystemModeChangeAdapterBehaviour _forceBandSystemModeChangeAdapter;

        public ForceBandModePassiveCondition(SystemMode expectedState)
        {
            _forceBandSystemModeChangeAdapter = SingletonBehaviour<global::Connection.Behaviours.ForceBandSystemModeChangeAdapterBehaviour>.Instance;
            _expectedState = expectedState;
        }

        public override bool IsMet
        {
            get
            {
                return _expectedState == _forceBandSystemModeChangeAdapter.CurrentSystemMode;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
