/*
 * Turns the first rotation streamed by the band adapter into a one-time correction. The handler
 * subscribed in Awake inverts that sample, stores it for RelativeRotation, raises
 * RelativeRotationUpdated with it, and then unsubscribes. The file also declares an exception
 * whose message gets a fixed prefix.
 */
using System;
using UnityEngine;
using Connection.Behaviours;

namespace ForceAffected
{
    /// <summary>
    /// Captures the band's first streamed rotation and republishes its inverse once as
    /// RelativeRotationUpdated, then stops listening.
    /// </summary>
    public class CaptureForceBandRelativeIdentityRotationOnStartBehaviour : MonoBehaviour
    {
        [SerializeField, Attributes.Require]
        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;

        /// <summary>
        /// Raised at most once per instance, and it carries the inverse of the first sample rather
        /// than a raw rotation.
        /// </summary>
        public event EventHandler<Connection.RotationDataUpdatedEventArgs> RelativeRotationUpdated;

        /// <summary>
        /// Holds the all-zero default quaternion until the first sample arrives.
        /// </summary>
        private Quaternion _relativeRotation;
        public Quaternion RelativeRotation { get { return _relativeRotation; } }

        void Awake ()
        {
            _rotationStreamingAdapter.RotationDataUpdated += RotationStreamingAdapter_RotationDataUpdated;
        }

        private void RotationStreamingAdapter_RotationDataUpdated(object sender, Connection.RotationDataUpdatedEventArgs e)
        {
            // The inverse of the first streamed rotation, which turns that start pose back to
            // identity.
            _relativeRotation = Quaternion.Inverse(e.Rotation);
            if (RelativeRotationUpdated != null)
            {
                RelativeRotationUpdated(this, new Connection.RotationDataUpdatedEventArgs(_relativeRotation));
            }
            if (_rotationStreamingAdapter != null)
            {
                // This removal limits the capture to the first sample; without it every sample
                // would overwrite the stored inverse and raise the event again.
                _rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
            }
        }
    }

    public class NoManipulatorAtIndexException : Exception
    {
        private static readonly string _kPrefix = "NoManipulatorAtIndexException + ";
        public NoManipulatorAtIndexException(string message) : base(_kPrefix + message)
        {
        }
    }
}
