/*
 * Rotates a transform to follow the band's streamed rotation, corrected by the inverse start
 * rotation from the capture behaviour. Awake makes two subscriptions: the capture event sets the
 * correction, and every adapter sample writes correction times sample to the target's world
 * rotation. Until the capture event arrives, raw samples pass through unchanged.
 */
using UnityEngine;
using Connection.Behaviours;
using Connection;
using Scripts.ForceAwarenessInventory;
using Attributes;

namespace ForceAffected
{
    public class ForceBandTransformRotatorBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private Transform _affectedTransform;

        [SerializeField, Require]
        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;

        [SerializeField, Require]
        private CaptureForceBandRelativeIdentityRotationOnStartBehaviour _relativeIdentityProvider;

        /// <summary>
        /// Starts as identity so that samples arriving before any capture are applied as they are.
        /// </summary>
        private Quaternion _relativeIdentity = Quaternion.identity;

        void Awake ()
        {
            _rotationStreamingAdapter.RotationDataUpdated += RotationStreamingAdapter_RotationDataUpdated;
            _relativeIdentityProvider.RelativeRotationUpdated += RelativeIdentityProvider_RelativeRotationUpdated;
        }

        private void RotationStreamingAdapter_RotationDataUpdated(object sender, Connection.RotationDataUpdatedEventArgs e)
        {
            // The correction goes on the left. With start rotation q0 stored as its inverse, a
            // later sample equal to q0 yields identity. Quaternion products do not commute, so
            // swapping the operands changes the result.
            _affectedTransform.rotation = _relativeIdentity * e.Rotation;
        }

        private void RelativeIdentityProvider_RelativeRotationUpdated(object sender, Connection.RotationDataUpdatedEventArgs e)
        {
            _relativeIdentity = e.Rotation;
        }

        void OnDestroy ()
        {
            if (_rotationStreamingAdapter != null)
            {
                _rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
            }
            if (_relativeIdentityProvider != null)
            {
                _relativeIdentityProvider.RelativeRotationUpdated -= RelativeIdentityProvider_RelativeRotationUpdated;
            }
        }
    }
}
