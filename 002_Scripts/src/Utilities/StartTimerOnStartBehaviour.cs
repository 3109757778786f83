using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Starts the referenced timer once, in Start, with the serialized duration, which defaults to
    /// a quarter second.
    /// </summary>
    public class StartTimerOnStartBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The amount of time until the timer expires
        /// </summary>
        [SerializeField]
        private float _time = 0.25f;

        /// <summary>
        /// The timer that will be started
        /// </summary>
        [Require]
        [SerializeField]
        private TimerBehaviour _timer;

        /// <summary>
        /// Kick off the timer when the object starts
        /// </summary>
        private void Start()
        {
            _timer.StartTimer(_time);
        }
    }
}
