/*
 * Checks whether the peer-connection adapter singleton reports the expected state. The adapter is
 * fetched on first use and then cached.
 */
using Connection;
using Connection.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsForceBandPeerConnectionConditionTask : ConditionTask
	{
		public PeerConnectionState        _expectedState;

		private ForceBandPeerConnectionAdapterBehaviour	_forceBandPeerConnectionAdapter;

		protected override string info
		{
			get {
				return "Is force band condition task";
			}
		}
		protected override bool OnCheck ()
		{
			if (!_forceBandPeerConnectionAdapter) 
			{
				_forceBandPeerConnectionAdapter = SingletonBehaviour<ForceBandPeerConnectionAdapterBehaviour>.Instance;
			}
			return _expectedState == _forceBandPeerConnectionAdapter.CurrentState;
		}
	}
}
