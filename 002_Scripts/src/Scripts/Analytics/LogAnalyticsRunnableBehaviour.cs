/*
 * Runnable that, on each Run, ends the analytics timed event if _shouldEndTimedEvent is set and
 * logs the event otherwise.
 */
using UnityEngine;
using Attributes;
using Runnables;

namespace Scripts.Analytics
{
	public class LogAnalyticsRunnableBehaviour : AbstractRunnableBehaviour
	{
		[SerializeField][Require]
		LogAnalyticsEventBehaviour _logAnalytics;

		[SerializeField]
		bool _shouldEndTimedEvent;

		public override void Run ()
		{
			if(_shouldEndTimedEvent)
			{
				_logAnalytics.EndTimedEvent();
			}
			else
			{
				_logAnalytics.LogEvent();
			}
		}
	}
}
