/*
 * A passive condition that holds while the system mode adapter's current mode equals the expected
 * mode. IsMet reads the adapter on each query, so no subscription or cleanup is needed.
 */
using ConditionsV2;
using Sytavan;

namespace Connection
{
	public class IsInSystemModePassiveCondition : AbstractCondition
	{
		private ISystemModeChangeAdapter _systemModeChangeAdapter;
		private ForceBandToy.SystemMode _expectedMode;

		public IsInSystemModePassiveCondition(ISystemModeChangeAdapter systemModeChangeAdapter, ForceBandToy.SystemMode expectedMode)
		{
			_systemModeChangeAdapter = systemModeChangeAdapter;
			_expectedMode = expectedMode;
            
            //No need to regsiter for events, initial state is enough
		}
        
		public override bool IsMet
		{
			get { return _systemModeChangeAdapter.CurrentSystemMode == _expectedMode; }
		}
        
		protected override void CleanupConditions() { }
	}
}
