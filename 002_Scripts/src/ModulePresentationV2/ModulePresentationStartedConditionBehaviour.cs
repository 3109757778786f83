/*
 * Inspector wrapper that builds a ModulePresentationStarted for the assigned presentation
 * component, using the timer only when a positive delay is set.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class ModulePresentationStartedConditionBehaviour : AbstractActiveConditionBehaviour<ModulePresentationStarted>
    {
        [SerializeField] private ModulePresentationBehaviour _presentation;
        [SerializeField] private TimerBehaviour _timer;
        [SerializeField] private float _delay;

        protected override IActiveCondition GetCondition()
        {
            // A delay of zero or less takes the immediate path and ignores any timer; a positive
            // delay without a timer throws.
            if (_delay > 0)
            {
                if (_timer == null)
                {
                    throw new DelayWasSetWithoutTimerException();
                }

                return new ModulePresentationStarted(_presentation.ModulePresentation, _timer, _delay);
            }
            return new ModulePresentationStarted(_presentation.ModulePresentation);
        }

        private class DelayWasSetWithoutTimerException : Exception
        {
        }
    }
}
