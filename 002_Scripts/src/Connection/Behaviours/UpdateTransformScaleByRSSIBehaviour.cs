/*
 * Each frame, reads the current RSSI from the shared connection adapter and passes it to the
 * serialized scaler.
 */
using UnityEngine;
using Scripts.Connection.Behaviours;
using Attributes;
using UI;

namespace Connection.Behaviours
{
    /// <summary>
    /// Scales the local transform along given axis by scanner RSSI value.
    /// </summary>
    public class UpdateTransformScaleByRSSIBehaviour : MonoBehaviour
    {
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        [SerializeField, Require]
        private ScaleRectTransformByValueRangeBehaviour _scaler;

        /// <summary>
        /// Resolves the adapter lazily from AbstractConnectionAdapterBehaviour.Instance; while that
        /// returns null, the lookup repeats on every access.
        /// </summary>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if(_connectionAdapter == null)
                {
                    _connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
                }
                return _connectionAdapter;
            }
        }

        private void Update()
        {
            // Runs every frame with no change check, so the scale follows each new RSSI reading.
            _scaler.Scale(ConnectionAdapter.RSSI);
        }
    }
}
