/*
 * Sets a reticle's world rotation from the relative band rotation that the quaternion provider
 * publishes, subscribing in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Connection.Behaviours;
using Attributes;
using Connection;

namespace ForceAffected
{
    public class ForceBandReticleBehaviour : MonoBehaviour
    {
        [SerializeField, Require] 
        private Transform _reticleTransform;
        
        [SerializeField, Require] 
        private RelativeForceBandQuaternionProviderBehaviour _relativeQuaternionProvider;

        private void Awake ()
        {
            _relativeQuaternionProvider.RelativeRotationUpdated += RelativeQuaternionProvider_RelativeRotationUpdated;
        }

        void RelativeQuaternionProvider_RelativeRotationUpdated(object sender, RotationDataUpdatedEventArgs e)
        {
            Debug.Log("ForceBandReticleBehaviour + Received relative rotation data: " + e.Rotation); 
            // This assigns world rotation, so the reticle's parent does not change the result, and
            // each sample replaces the last with no smoothing.
            _reticleTransform.rotation = e.Rotation; 
        }

        void OnDestroy ()
        {
            // Unity's overloaded null check is also true for a destroyed provider, which skips the
            // unsubscribe in that case.
            if (_relativeQuaternionProvider != null)
            {
                _relativeQuaternionProvider.RelativeRotationUpdated -= RelativeQuaternionProvider_RelativeRotationUpdated;
            }
        }
    }
}
