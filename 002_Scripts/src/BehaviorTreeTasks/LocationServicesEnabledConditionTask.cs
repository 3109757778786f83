/*
 * Passes on every platform that is not iPhone. On iPhone it passes only when the user has location
 * services enabled.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions/Connection")]
	public class LocationServicesEnabledConditionTask : ConditionTask
	{
		protected override bool OnCheck ()
		{
			var locationService = new LocationService ();
			var locationEnabled = ((Application.platform == RuntimePlatform.IPhonePlayer) && locationService.isEnabledByUser);

			// On any other platform the first term is already true. On iPhone the result equals
			// isEnabledByUser.
			return (Application.platform != RuntimePlatform.IPhonePlayer) || locationEnabled;
		}
	}
}
