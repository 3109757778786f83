/*
 * In Start, registers a back-stack action that makes the required monitor report, labeled with the
 * name of this object's root transform. The stack holds at most one entry per label, so objects
 * under the same root share a single entry.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;

namespace UI
{
	public class AddReporterToBackStackWithRootParentNameBehaviour : MonoBehaviour
	{
		#region private

		[SerializeField, Require]
		private AbstractMonitorBehaviour _monitor;

		private ILabeledActionListenable _backStack;
		private ILabeledActionListenable BackButton
		{
			get
			{
				if (_backStack == null)
				{
					_backStack = SingletonBehaviour<AndroidBackStackBehaviour>.Instance;
				}
				return _backStack;
			}
		}

		private void Start()
		{
			BackButton.AddLabeledAction(this.transform.root.name, Report);
		}

		private void Report()
		{
			_monitor.OnReported(System.EventArgs.Empty);
		}
		#endregion
	}
}
