/*
 * Countdown component timed against Time.time: StartTimer records start and duration, starts a
 * coroutine that updates RemainingTime each frame, and raises Started; Finished follows once
 * RemainingTime is zero or below.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ModulePresentationV2
{
    public class TimerBehaviour : MonoBehaviour, ITimer
    {
        public event EventHandler<EventArgs> Started;
        public event EventHandler<EventArgs> Finished;

        private float _startTime;
        private float _duration;

        public float RemainingTime { get; private set; }

        private Coroutine _timeItCR;

        public void StartTimer(float amountOfTime)
        {
            _startTime = Time.time;
            _duration = amountOfTime;
            _timeItCR = StartCoroutine(TimeIt());
            if (Started != null)
            {
                Started(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stopping before the end means Finished is never raised for that run; RemainingTime keeps
        /// its last value.
        /// </summary>
        public void StopTimer()
        {
            if (_timeItCR != null)
            {
                StopCoroutine(_timeItCR);
            }
        }

        private IEnumerator TimeIt()
        {
            // Finished comes one frame after RemainingTime reaches zero: a timer started at 10 for
            // 2 seconds fires the frame after Time.time reaches 12, and a zero duration still
            // waits a frame.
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

        private float GetElapsedTime()
        {
            return Time.time - _startTime;
        }
    }
}
