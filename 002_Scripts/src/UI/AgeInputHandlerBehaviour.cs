/*
 * Builds an age from on-screen digit buttons into a text field. When continue is reported with a
 * non-empty field, it stores the age in the age gate settings, logs it to analytics and reports.
 * Each digit report edits the text and then enables continue only while the field holds at least
 * one character. OnDestroy removes the Awake subscriptions and turns multitouch back on.
 */
using UnityEngine;
using ModulePresentationV2;
using UnityEngine.UI;
using System;
using Scripts.Analytics;
using Attributes;
using System.Collections.Generic;
using FTUE;

namespace UI
{
	public class AgeInputHandlerBehaviour : AbstractMonitorBehaviour
	{
		[SerializeField, Require]
		private Text _input;

		[SerializeField]
		private int _maxCharacters = 3;

		[SerializeField, Require]
		private NumeralInputReporterBehaviour[] _numeralInputs;

		[SerializeField, Require]
		private AbstractMonitorBehaviour _continueMonitor;

		[SerializeField, Require]
		private Button _continueButton;

		[SerializeField, Require]
		private AnalyticsControlContainerBehaviour _analyticsControl;

		[SerializeField, Require]
		private AgeInputModuleBehaviour _ageInputModule;

		#region private

		private void Awake()
		{
			// Multitouch messes up the inputs, so disable it.
			Input.multiTouchEnabled = false;

			RegisterNumeralInputEvents();
			_continueMonitor.Reported += continueMonitor_Reported;
		}

		void continueMonitor_Reported(object sender, EventArgs e)
		{
			if(_input.text.Length > 0)
			{
				_ageInputModule.AgeGateSettings.HasCompletedAgeGate = true;

				// The field only ever receives digits. A leading zero left after the oldest digit
				// is dropped parses away: 105 followed by 7 gives 057, which reads as 57.
				_ageInputModule.AgeGateSettings.PlayerAge = Int32.Parse(_input.text);

				var parameters = new Dictionary<string, string>();
				parameters.Add("PlayerAge", _input.text);
				_analyticsControl.LogParameterizedEvent("AgeEntered", parameters, false);

				OnReported(EventArgs.Empty);
			}
		}

		private void RegisterNumeralInputEvents()
		{
			foreach(var numeralInput in _numeralInputs)
			{
				numeralInput.Reported += this.Input_Reported;
			}
		}

		private void Input_Reported(object sender, NumeralReportedEventArgs e)
		{
			ProcessInput(e);
			ToggleContinueButton();
		}

		private void ProcessInput(NumeralReportedEventArgs e)
		{
			// A zero on an empty field is ignored, so typing cannot start the age with 0.
			if(e.Numeral == 0 && _input.text.Length == 0)
			{
				return;
			}

			// Non-negative numerals are digits to append. A negative numeral acts as backspace and
			// removes the last character, and does nothing on an empty field.
			if(e.Numeral >= 0)
			{
				// With the default of 3, a full field 123 followed by 4 becomes 234.
				DeleteExtraCharacters();
				_input.text += e.Numeral.ToString();
			}
			else if(_input.text.Length > 0)
			{
				_input.text = _input.text.Remove(_input.text.Length - 1);
			}
		}

		/// <summary>
		/// Drops the oldest digit of a full field, so the newest _maxCharacters digits are kept.
		/// </summary>
		private void DeleteExtraCharacters()
		{
			if(_input.text.Length == _maxCharacters)
			{
				_input.text = _input.text.Remove(0, 1);
			}
		}

		private void ToggleContinueButton()
		{
			_continueButton.interactable = _input.text.Length > 0;
		}

		private void OnDestroy()
		{
			Input.multiTouchEnabled = true;
			UnregisterNumeralInputEvents();

			_continueMonitor.Reported -= continueMonitor_Reported;
		}

		private void UnregisterNumeralInputEvents()
		{
			foreach(var numeralInput in _numeralInputs)
			{
				numeralInput.Reported -= this.Input_Reported;
			}
		}
		#endregion
	}
}
