/*
 * A condition that turns true once the bound monitor raises Reported, and then stays true because
 * nothing here clears the flag. The handler is added in OnEnable and removed in OnDisable, so only
 * reports raised while the condition is enabled are heard.
 */
using System;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Tasks.Actions;

namespace FSMConditionTasks
{
    [Category("Sytavan Conditions")]
    /// <summary>
    /// Checks to see if the API has reported a given condition is active
    /// </summary>
    public class HolocronOpeningCompleteConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractMonitorBehaviour> _holocronOpeningEnded;

        /// <summary>
        /// Latched to true by the handler. It starts false for each task instance.
        /// </summary>
        bool _holocronOpened = false;

        protected override void OnEnable()
        {
            _holocronOpeningEnded.value.Reported += Value_Reported;
        }

        private void Value_Reported(object sender, EventArgs e)
        {
            _holocronOpened = true;
        }

        protected override bool OnCheck()
        {
            return _holocronOpened;
        }

        protected override void OnDisable()
        {
            _holocronOpeningEnded.value.Reported -= Value_Reported;
        }
    }
}
