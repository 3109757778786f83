/*
 * Chains two adapter singletons: when the roll command streaming adapter raises BeganListening,
 * this starts listening on the general streaming adapter. The handler is attached in Awake, so it
 * also catches BeganListening raised from another object's Start. It is detached in OnDestroy. The
 * streaming adapter is only resolved when the first event arrives.
 */
using System;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartStreamingOnRollCommandListeningBehaviour : MonoBehaviour {
        private IRollCommandStreamingAdapter _rollCommandAdapter;
        private IStreamingAdapter _streamingAdapter;

        private IRollCommandStreamingAdapter RollCommandAdapter {
            get {
                if (_rollCommandAdapter == null) {
                    _rollCommandAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }
                return _rollCommandAdapter;
            }
        }
        private IStreamingAdapter StreamingAdapter {
            get {
                if (_streamingAdapter == null) {
                    _streamingAdapter = SingletonBehaviour<ForceBandStreamingAdapterBehaviour>.Instance;
                }
                return _streamingAdapter;
            }
        }

        private void Awake() {
            RollCommandAdapter.BeganListening += RollCommandAdapter_BeganListening;
        }

        private void RollCommandAdapter_BeganListening(object sender, EventArgs e) {
            StreamingAdapter.StartListening();
        }

        /// <summary>
        /// Checks the field rather than the property so that destroying the object cannot cause a
        /// new singleton lookup.
        /// </summary>
        private void OnDestroy() {
            if (_rollCommandAdapter != null) {
                _rollCommandAdapter.BeganListening -= RollCommandAdapter_BeganListening;
            }
        }
    }
}
