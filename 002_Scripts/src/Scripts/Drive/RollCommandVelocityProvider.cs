/*
 * Turns heading updates into a flat velocity. Each AdjustedHeadingUpdated event replaces Velocity
 * with a vector on the XZ plane that points along the heading, with length equal to the clamped
 * speed. The handler is attached in the constructor and removed only in Cleanup.
 */
using Connection;
using System;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class RollCommandVelocityProvider : IVelocityProvider, ICleanable
    {
        Transform referenceTransform;
        IRollCommandStreamingAdapter _rollCommandAdapter;
        IAdjustedHeadingProvider _adjustedHeadingProvider;

        public RollCommandVelocityProvider(IAdjustedHeadingProvider adjustedHeadingProvider)
        {
            _adjustedHeadingProvider = adjustedHeadingProvider;
            _adjustedHeadingProvider.AdjustedHeadingUpdated += AdjustedHeadingProvider_AdjustedHeadingUpdated;
        }

        public Vector3 Velocity { get; set; }

        void AdjustedHeadingProvider_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
            // Speed is clamped to 0..1 and the heading is in degrees, with 0 along +Z and 90 along
            // +X. For example, heading 90 with speed 0.5 gives (0.5, 0, 0), and speed 2 is first
            // clamped to 1.
            var speed = Mathf.Clamp01((float)e.LatestSpeed);

            var xDirection = speed * Math.Sin(e.AdjustedHeading * Math.PI / 180d);
            var zDirection = speed * Math.Cos(e.AdjustedHeading * Math.PI / 180d);

            Velocity = new Vector3((float) xDirection,0,(float)zDirection);
        }

        public void Cleanup()
        {
            if (_adjustedHeadingProvider != null)
            {
                _adjustedHeadingProvider.AdjustedHeadingUpdated -= AdjustedHeadingProvider_AdjustedHeadingUpdated;
            }
        }
    }
}
