/*
 * Each report from the assigned monitor either ends the analytics timed event or logs the event,
 * depending on the serialized _shoudlEndTimedEvent flag. The subscription lasts from Awake to
 * OnDestroy.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;

namespace Scripts.Analytics
{
	public class LogAnalyticsOnMonitorReportedBehaviour : MonoBehaviour
	{
		[SerializeField][Require]
		LogAnalyticsEventBehaviour _logAnalytics;

		[SerializeField][Require]
		AbstractMonitorBehaviour _monitor;

		[SerializeField]
		bool _shoudlEndTimedEvent;

		void Awake()
		{
			_monitor.Reported += Monitor_Reported;
		}

		void Monitor_Reported (object sender, System.EventArgs e)
		{
			if(_shoudlEndTimedEvent)
			{
				_logAnalytics.EndTimedEvent();
			}
			else
			{
				_logAnalytics.LogEvent();
			}
		}

		void OnDestroy()
		{
			if(_monitor != null)
			{
				_monitor.Reported -= Monitor_Reported;
			}
		}
	}
}
