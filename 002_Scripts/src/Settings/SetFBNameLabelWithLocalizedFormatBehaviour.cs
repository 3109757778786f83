/*
 * Fills a UI text label with a localized format string whose {0} is replaced by the connected
 * toy's name. Start writes the label at once if a toy is already known, then listens for
 * connection state changes and rewrites the label on each Connected state. OnDestroy removes the
 * listener.
 */
using Attributes;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;
using Localization;

namespace Settings
{
    public class SetFBNameLabelWithLocalizedFormatBehaviour : MonoBehaviour
    {
        [SerializeField, Require] Text _label;
        /// <summary>
        /// This value is a key passed to LocalizationUtility, and the string it returns must
        /// contain {0} for the name to appear.
        /// </summary>
        [SerializeField, Require] string _formatKey = "DEVICE ID: {0}";
        IConnectionAdapter _connectionAdapter;

        IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        void Start()
        {
            if (ConnectionAdapter.ForceBandToy != null)
            {
                _label.text = string.Format(LocalizationUtility.GetLocalizedString(_formatKey), ConnectionAdapter.ForceBandToy.Name);
            }
            ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if (e.ConnectionState == ConnectionState.Connected)
            {
                _label.text = string.Format(LocalizationUtility.GetLocalizedString(_formatKey), ConnectionAdapter.ForceBandToy.Name);
            }
        }

        void OnDestroy()
        {
            // Checks the field rather than the property, so teardown never resolves the singleton
            // when Start has not run.
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
