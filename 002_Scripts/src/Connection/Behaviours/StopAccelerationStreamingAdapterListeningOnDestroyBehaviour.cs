/*
 * Stops listening on the serialized acceleration streaming adapter when this object is destroyed.
 * It is the counterpart of StartAccelerationStreamingAdapterListeningOnStartBehaviour.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StopAccelerationStreamingAdapterListeningOnDestroyBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandAccelerationStreamingAdapterBehaviour _accelerationStreamingAdapter;

        private void OnDestroy() {
            _accelerationStreamingAdapter.StopListening();
        }
    }
}
