using Scripts.Gestures.Behaviours;
using System;
using System.Collections;
using UnityEngine;
namespace Scripts.ForceTraining
{
    /// <summary>
    /// This reporter is just a delay timer. It reports after a certain number of seconds.
    /// so it could be long and you could get in trouble if you make it too long, but it could also
    /// be short if you dont have enough to fill up the length of the experience like messages or animations.
    /// </summary>
    public class DelayGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        /// <summary>
        /// Reports once, five seconds after Start, whatever the player does; the delay is fixed in
        /// code and not exposed in the Inspector.
        /// </summary>
        private void Start()
        {
            StartCoroutine(WaitSendReport());
        }

        private IEnumerator WaitSendReport()
        {
            yield return new WaitForSeconds(5f);
            // Calls OnReported directly, so the GestureEnabled check in SendReported does not
            // apply.
            this.OnReported(EventArgs.Empty);
        }
    }
}
