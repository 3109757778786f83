/*
 * Creates a VelocitySnapToStrategy with the serialized threshold in Awake, so the base class's
 * forwarding members have a strategy from then on.
 */
using UnityEngine;

namespace UI
{
    public class VelocitySnapToStrategyBehaviour : SnapToStrategyBehaviour
    {
        [SerializeField]
        private float _velocityThreshold;

        void Awake()
        {
            SnapToStrategy = new VelocitySnapToStrategy(_velocityThreshold);
        }
    }
}
