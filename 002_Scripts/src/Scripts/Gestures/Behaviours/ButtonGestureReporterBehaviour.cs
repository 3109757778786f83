/*
 * Lets outside code report a gesture by calling Report; the report is dropped while the gesture is
 * disabled.
 */
using UnityEngine;

namespace Scripts.Gestures.Behaviours
{
    public class ButtonGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {

        public void Report()
        {
            this.SendReported();
        }
    }
}
