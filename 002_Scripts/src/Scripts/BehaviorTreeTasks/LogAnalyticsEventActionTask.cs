/*
 * Sends one analytics event, adding key-value parameters when any are set, and ends at once. When
 * the task stops, a timed event is closed under the same name.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using Scripts.Analytics;

namespace Scripts.BehaviorTreeTasks
{
	public class LogAnalyticsEventActionTask : ActionTask
	{
		public string                   _eventName;
		public bool                     _isTimedEvent;
		public AnalyticParameter[]      _parameters;
		private IAnalyticsControl       _analyticsControl;

		/// <summary>
		/// The analytics singleton is cached on first use and then reused.
		/// </summary>
		private IAnalyticsControl AnalyticsControlInstance 
		{
			get {
				if (_analyticsControl == null) 
				{
					_analyticsControl = SingletonBehaviour<AnalyticsControlBehaviour>.Instance;
				}

				return _analyticsControl;
			}
		}

		protected override void OnExecute ()
		{
			if (_parameters != null && _parameters.Length > 0) 
			{
				Dictionary<string, string> parameters = new Dictionary<string, string> ();
				for (int i = 0; i < _parameters.Length; i++) 
				{
					// Dictionary.Add throws on a repeated or null key, so parameter keys must be
					// distinct and set.
					parameters.Add (_parameters [i].ParameterKey, _parameters [i].ParameterValue);
				}

				AnalyticsControlInstance.LogParameterizedEvent (_eventName, parameters, _isTimedEvent);
			} 
			else 
			{
				AnalyticsControlInstance.LogEvent (_eventName, _isTimedEvent);
			}

			EndAction (true);

			base.OnExecute ();
		}

		protected override void OnStop ()
		{
			if (_isTimedEvent) 
			{
				// This uses the name the event was started with, so _eventName must not change
				// between execute and stop.
				AnalyticsControlInstance.EndTimedEvent (_eventName);
			}

			base.OnStop ();
		}
	}
}
