/*
 * Active condition that evaluates when a presentation starts, either at once or, if a timer is
 * supplied, when that timer finishes after the given delay. The constructor hooks the
 * presentation's Started and the timer's Finished, and CleanupConditions unhooks both.
 */
using ConditionsV2;
using System;

namespace ModulePresentationV2
{
    public class ModulePresentationStarted : AbstractActiveCondition
    {
        private ITimer _timer;
        private float _delay;
        private ModulePresentation _modulePresentation;

        /// <summary>
        /// Shorthand for the immediate path: no timer and zero delay, with only the resolution code
        /// set.
        /// </summary>
        public ModulePresentationStarted(ModulePresentation presentation, int resolutionCode) : this(presentation, null, 0, resolutionCode)
        {
        }

        public ModulePresentationStarted(ModulePresentation modulePresentation, ITimer timer = null, float delay = 0, int resolutionCode = 0) : base(resolutionCode)
        {
            _modulePresentation = modulePresentation;
            _modulePresentation.Started += HandleStarted;
            _delay = delay;
            if (timer != null)
            {
                _timer = timer;
                _timer.Finished += HandleFinished;
            }
        }

        /// <summary>
        /// Any Finished from this timer counts, including one started by another user of the same
        /// timer.
        /// </summary>
        private void HandleFinished(object sender, EventArgs e)
        {
            Evaluate();
        }

        private void HandleStarted(object sender, EventArgs e)
        {
            if (_timer != null)
            {
                _timer.StartTimer(_delay);
            }
            else {
                Evaluate();
            }
        }

        protected override void CleanupConditions()
        {
            if (_timer != null)
            {
                _timer.Finished -= HandleFinished;
            }

            if (_modulePresentation != null)
            {
                _modulePresentation.Started -= HandleStarted;
            }
        }
    }
}
