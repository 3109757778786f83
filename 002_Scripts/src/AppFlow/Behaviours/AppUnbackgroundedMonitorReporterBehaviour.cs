/*
 * Reports through the monitor base whenever the application resumes, that is, when
 * OnApplicationPause gets false.
 */
using ModulePresentationV2;
using System;
using UnityEngine;

namespace AppFlow.Behaviours
{
	public class AppUnbackgroundedMonitorReporterBehaviour : AbstractMonitorBehaviour
	{
		void OnApplicationPause (bool pauseStatus) 
		{
			if (!pauseStatus)
			{					
				OnReported(EventArgs.Empty);
			}
		}
	}
}
