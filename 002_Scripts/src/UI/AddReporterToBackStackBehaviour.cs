/*
 * In Start, registers a back-stack action under the serialized label. When the back key pops that
 * action, the required monitor reports with empty arguments.
 */
using UnityEngine;
using ModulePresentationV2;
using Attributes;
using System;

namespace UI
{
	public class AddReporterToBackStackBehaviour : MonoBehaviour
	{
		#region private

		[SerializeField, Require]
		private AbstractMonitorBehaviour _monitor;

		[SerializeField]
		private string _name;

		private ILabeledActionListenable _backButton;
		/// <summary>
		/// Fetches the singleton on first use and caches it.
		/// </summary>
		private ILabeledActionListenable BackButton
		{
			get
			{
				if (_backButton == null)
				{
					_backButton = SingletonBehaviour<AndroidBackStackBehaviour>.Instance;
				}
				return _backButton;
			}
		}

		private void Start()
		{
			BackButton.AddLabeledAction(_name, Report);
		}

		private void Report()
		{
			_monitor.OnReported(EventArgs.Empty);
		}
		#endregion
	}


}
