/*
 * Active condition that subscribes to the ForceBandSystemModeChangeAdapterBehaviour singleton and
 * calls Evaluate when the system mode changes to the expected mode. With
 * doesEvaluateForAnyModeChange set, every mode change evaluates and the expected mode is ignored.
 * The singleton is looked up in the constructor, so it must already exist.
 */
using ConditionsV2;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    public class ForceBandModeActiveCondition : AbstractActiveCondition
    {
        private global::Connection.Behaviours.ForceBandSystemModeChangeAdapterBehaviour _forceBandSystemModeChangeAdapter;

        private Sytavan.ForceBandToy.SystemMode _expectedMode;

        private bool _doesEvaluateForAnyModeChange;

        public ForceBandModeActiveCondition(Sytavan.ForceBandToy.SystemMode expectedMode, bool doesEvaluateForAnyModeChange, int resolutionCode = 0) : base(resolutionCode)
        {
            _expectedMode = expectedMode;
            _doesEvaluateForAnyModeChange = doesEvaluateForAnyModeChange;
            _forceBandSystemModeChangeAdapter = SingletonBehaviour<global::Connection.Behaviours.ForceBandSystemModeChangeAdapterBehaviour>.Instance;
            _forceBandSystemModeChangeAdapter.SystemModeChanged += ForceBandSystemModeChangeAdapter_SystemModeChanged;
        }

        private void ForceBandSystemModeChangeAdapter_SystemModeChanged(object sender, global::Connection.SystemModeChangedEventArgs e)
        {
            // Example: expecting mode A with the flag false, a change to B is skipped and a change
            // to A evaluates. With the flag true, both changes evaluate.
            if (_doesEvaluateForAnyModeChange || e.CurrentSystemMode == _expectedMode)
            {
                Evaluate();
            }
        }

        /// <summary>
        /// Detaches the mode handler from the adapter.
        /// </summary>
        protected override void CleanupConditions()
        {
            _forceBandSystemModeChangeAdapter.SystemModeChanged -= ForceBandSystemModeChangeAdapter_SystemModeChanged;
        }
    }
}
