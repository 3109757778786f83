/*
 * Stops listening on the serialized rotation streaming adapter in OnDestroy, undoing what
 * StartRotationStreamingAdapterListeningOnStartBehaviour begins.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StopRotationStreamingAdapterListeningOnDestroyBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;

        private void OnDestroy() {
            _rotationStreamingAdapter.StopListening();
        }
    }
}
