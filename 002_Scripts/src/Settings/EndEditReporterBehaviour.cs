/*
 * Reports through the monitor base whenever the linked input field finishes editing. The report
 * carries no details of the text.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Settings
{
    public class EndEditReporterBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        [Require]
        private InputField _inputField;

        private void Awake()
        {
            _inputField.onEndEdit.AddListener((arg0) =>
            {
                OnReported(EventArgs.Empty);
            });
        }
    }
}
