using System;
using System.Collections;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Utilities
{
    /// <summary>
    /// Counts with Time.unscaledTime, so it keeps running when Time.timeScale is zero, e.g. while
    /// paused.
    /// </summary>
    public class UnscaledTimerBehaviour : MonoBehaviour, ITimer
    {
        /// <summary>
        /// Occurs when the timer has started
        /// </summary>
        public event EventHandler<EventArgs> Started;

        /// <summary>
        /// Occurs when the timer has finished
        /// </summary>
        public event EventHandler<EventArgs> Finished;

        /// <summary>
        /// Gets the remaining time before the timer is finished
        /// </summary>
        public float RemainingTime { get; private set; }

        /// <summary>
        /// The start time of the process
        /// </summary>
        private float _startTime;

        /// <summary>
        /// The duration of the timer
        /// </summary>
        private float _duration;

        /// <summary>
        /// Starts the timer.
        /// </summary>
        /// <param name="amountOfTime">The amount of time that until the timer is finished</param>
        public void StartTimer(float amountOfTime)
        {
            _startTime = Time.unscaledTime;
            _duration = amountOfTime;
            // Each call starts another coroutine. Any earlier coroutine keeps running against the
            // same shared start time and duration.
            StartCoroutine(TimeIt());

            if (Started != null)
            {
                Started(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Restarts the running timer from now with a new duration
        /// </summary>
        /// <param name="amountOfTime">The new duration of the timer</param>
        public void UpdateTimer(float amountOfTime)
        {
            // Only resets the fields that a running coroutine reads. It neither starts a coroutine
            // nor raises Started.
            _startTime = Time.unscaledTime;
            _duration = amountOfTime;
        }

        /// <summary>
        /// Yields until the timer is finished.
        /// </summary>
        private IEnumerator TimeIt()
        {
            // The do-while computes once before yielding a frame. A zero or negative duration
            // therefore finishes on the next frame. E.g. duration 2 with 0.5 s elapsed leaves
            // RemainingTime at 1.5.
            do
            {
                RemainingTime = _duration - GetElapsedTime();
                yield return null;
            } while (RemainingTime > 0);

            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the elapsed time since the timer has started
        /// </summary>
        /// <returns>The elapsed time since the timer has started</returns>
        private float GetElapsedTime()
        {
            return Time.unscaledTime - _startTime;
        }
    }
}
