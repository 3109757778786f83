/*
 * Reports through the monitor base class each time a collision starts on this object's required
 * collider.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Drive
{
    [RequireComponent(typeof(Collider))]
    public class ReportOnCollisionsBehaviour : AbstractMonitorBehaviour
    {
        private void OnCollisionEnter(Collision coll)
        {
            OnReported(EventArgs.Empty);
        }
    }
}
