/*
 * Calls StartListening on the serialized acceleration streaming adapter in Start. This runs after
 * the Awake calls of objects loaded alongside it.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartAccelerationStreamingAdapterListeningOnStartBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandAccelerationStreamingAdapterBehaviour _accelerationStreamingAdapter;

        private void Start() {
            _accelerationStreamingAdapter.StartListening();
        }
    }
}
