/*
 * Singleton that owns an ExpectedConnectionStateTracker and re-raises its change event with itself
 * as sender. The tracker is created lazily from the protected _connectionAdapter field on the
 * first read of CurrentExpectedConnectionState or the first SetExpectedConnectionState call. That
 * field must therefore be set before either happens. Whatever adapter the field holds at that
 * moment stays bound to the tracker for its lifetime, and later changes to the field do not reach
 * it.
 */
using System;
using AppFlow;
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace Scripts.Connection.Behaviours
{
	public abstract class AbstractExpectedConnectionStateTrackerBehaviour : SingletonBehaviour<AbstractExpectedConnectionStateTrackerBehaviour>, IExpectedConnectionStateTracker
	{
		public event EventHandler<ExpectedConnectionStateArgs> ExpectedConnectionStateChanged;

		protected AbstractConnectionAdapterBehaviour _connectionAdapter;
		private IExpectedConnectionStateTracker _expectedConnectionStateTracker;
		
	    private IExpectedConnectionStateTracker ExpectedConnectionStateTracker
	    {
	    	get
	    	{
				if (_expectedConnectionStateTracker == null) 
				{
					// Subscribes right after creation so no change raised by the tracker is lost.
					// The subscription happens only once, because this branch runs only while the
					// field is null.
					_expectedConnectionStateTracker = new ExpectedConnectionStateTracker(_connectionAdapter);
					_expectedConnectionStateTracker.ExpectedConnectionStateChanged += ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
				}
				
				return _expectedConnectionStateTracker;
	    	}
	    }

		public ExpectedConnectionState CurrentExpectedConnectionState
		{
			get {
				return ExpectedConnectionStateTracker.CurrentExpectedConnectionState;
			}
		}
		
		public override void Awake()
		{
			base.Awake();
		}
		
		private void ExpectedConnectionStateTracker_ExpectedConnectionStateChanged (object sender, ExpectedConnectionStateArgs e)
		{
			if (ExpectedConnectionStateChanged != null) 
			{
				// Re-raises with this behaviour as sender, so listeners see the singleton rather
				// than the inner tracker.
				ExpectedConnectionStateChanged(this, e);
			}
		}
		
		public void SetExpectedConnectionState (ExpectedConnectionState newState, bool forceConnection = false)
		{
			ExpectedConnectionStateTracker.SetExpectedConnectionState(newState, forceConnection);
		}
		
		public override void OnDestroy ()
		{
			base.OnDestroy();
			
			// Unsubscribes only if the tracker was ever created; reading the property here would
			// build one needlessly.
			if (_expectedConnectionStateTracker != null) 
			{
				_expectedConnectionStateTracker.ExpectedConnectionStateChanged -= ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
			}
		}
	}
}
