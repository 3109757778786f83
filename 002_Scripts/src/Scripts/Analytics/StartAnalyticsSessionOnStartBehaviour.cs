/*
 * Starts the analytics session through the assigned control component on Start.
 */
using UnityEngine;

namespace Scripts.Analytics
{
	public class StartAnalyticsSessionOnStartBehaviour : MonoBehaviour
	{
		[SerializeField]
		AnalyticsControlBehaviour _analyticsControl;

		void Start()
		{
			_analyticsControl.StartAnalytics();
		}
	}
}
