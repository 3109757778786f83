/*
 * Shows the estimate calculator's latest time estimate in a text label, rounded to a whole number
 * and inserted into an inspector-set format string.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AudioUpdater
{
    public class UpdateLabelWithAudioTimeEstimateBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Text _label;
        
        [Attributes.Require]
        [SerializeField]
        private AudioUpdateTimeEstimateCalculatorBehaviour _estimateCalculator;

        [SerializeField]
        private string _format = "{0}";

        private void Awake()
        {
            _estimateCalculator.EstimateUpdated += EstimateCalculator_EstimateUpdated;
        }

        private void EstimateCalculator_EstimateUpdated(object sender, EstimateUpdatedEventArgs e)
        {
            // Mathf.RoundToInt rounds halves to even, so 12.5 shows as 12 and 13.5 as 14. With a
            // format of "{0} s", an estimate of 12.6 shows as "13 s".
            _label.text = String.Format(_format, Mathf.RoundToInt(e.CurrentTimeEstimate));
        }

        private void OnDestroy()
        {
            if (_estimateCalculator != null)
            {
                _estimateCalculator.EstimateUpdated -= EstimateCalculator_EstimateUpdated;
            }
        }
    }
}
