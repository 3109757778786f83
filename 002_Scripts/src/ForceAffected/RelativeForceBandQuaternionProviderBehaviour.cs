/*
 * Republishes each streamed band rotation relative to a reference transform's current world
 * rotation, so a consumer such as the reticle sees the band's orientation in that transform's
 * frame.
 */
using System;
using UnityEngine;
using Connection.Behaviours;
using Attributes;
using Connection;

namespace ForceAffected
{
    public class RelativeForceBandQuaternionProviderBehaviour : MonoBehaviour
    {
        public event EventHandler<Connection.RotationDataUpdatedEventArgs> RelativeRotationUpdated;

        [SerializeField, Require] 
        private Transform _relativeTransform;

        [SerializeField, Require] 
        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;

        void Awake ()
        {
            _rotationStreamingAdapter.RotationDataUpdated += RotationStreamingAdapter_RotationDataUpdated;
        }

        private void RotationStreamingAdapter_RotationDataUpdated(object sender, Connection.RotationDataUpdatedEventArgs e)
        {
            // The relative rotation is computed only when a listener exists; otherwise the sample
            // is dropped.
            if (RelativeRotationUpdated != null)
            {
                // The reference is read on every sample, so moving it changes later output.
                // Example: a reference yawed 90 degrees and a band also at 90 degrees yaw give
                // identity.
                Quaternion relativeRotation = Quaternion.Inverse(_relativeTransform.rotation) * e.Rotation;
                RelativeRotationUpdated(this, new Connection.RotationDataUpdatedEventArgs(relativeRotation));
            }
        }

        void OnDestroy ()
        {
            if (_rotationStreamingAdapter != null)
            {
                _rotationStreamingAdapter.RotationDataUpdated -= RotationStreamingAdapter_RotationDataUpdated;
            }
        }
    }
}
