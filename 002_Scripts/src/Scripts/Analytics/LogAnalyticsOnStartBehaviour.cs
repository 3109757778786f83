/*
 * Logs the assigned analytics event once, when the component starts.
 */
using UnityEngine;
using Attributes;

namespace Scripts.Analytics
{
	public class LogAnalyticsOnStartBehaviour : MonoBehaviour
	{
		[SerializeField][Require]
		LogAnalyticsEventBehaviour _logAnalytics;

		void Start()
		{
			_logAnalytics.LogEvent();
		}
	}
}
