/*
 * Active condition that starts the given timer as soon as it is constructed and evaluates when the
 * timer finishes.
 */
using ConditionsV2;
using System;
using UnityEngine;

namespace ModulePresentationV2
{
    public class OnTimerExpired : AbstractActiveCondition
    {
        private ITimer _timer;

        public OnTimerExpired(ITimer timer, float delay, int resolutionCode = 0) : base(resolutionCode)
        {
            _timer = timer;
            // With TimerBehaviour, Finished cannot fire before the next frame, so hooking it after
            // starting misses nothing.
            _timer.StartTimer(delay);
            _timer.Finished += HandleFinished;
        }

        private void HandleFinished(object sender, EventArgs e)
        {
            Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_timer != null)
            {
                _timer.Finished -= HandleFinished;
            }
        }
    }
}
