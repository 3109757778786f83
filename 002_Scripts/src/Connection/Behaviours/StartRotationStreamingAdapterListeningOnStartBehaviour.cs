/*
 * Begins listening on the serialized rotation streaming adapter during Start. The reference is
 * required, and the call runs once per object lifetime.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartRotationStreamingAdapterListeningOnStartBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private ForceBandRotationStreamingAdapterBehaviour _rotationStreamingAdapter;

        private void Start() {
            _rotationStreamingAdapter.StartListening();
        }
    }
}
