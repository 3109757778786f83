/*
 * Passes only when the running app's bundle identifier exactly equals the release identifier
 * constant below.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsReleaseBundleIdentifierConditionTask : ConditionTask
	{
		#region Data Members

		private const string _kReleaseBundleIdentifier = "com.sytavan.forcebandapp";

		#endregion

		protected override bool OnCheck ()
		{
			return (Application.bundleIdentifier == _kReleaseBundleIdentifier);
		}
	}
}
