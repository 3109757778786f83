/*
 * Requests audio info from the audio updater each time the firmware checker reports that the
 * firmware is fine. Start subscribes to connection state changes. The first Connected state
 * attaches the FirmwareVersionOk handler, and each FirmwareVersionOk after that calls
 * RequestAudioInfo. Both adapters are fetched lazily from their singletons and cached in fields.
 */
using AudioUpdater;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;

public class CheckAudioInfoOnFirmwareOkBehaviour : MonoBehaviour
{
    [SerializeField]
    private CheckForceBandFirmwareBehaviour _checkForcebandFirmwareBehaviour;
    
    private IAudioUpdaterAdapter _audioUpdaterAdapter;
    private IConnectionAdapter _connectionAdapter;

    /// <summary>
    /// Set on the first Connected state so that later reconnects add no second FirmwareVersionOk
    /// handler. A second handler would request audio info twice per firmware check.
    /// </summary>
    private bool _isInit;
    
    private IAudioUpdaterAdapter AudioUpdaterAdapter
    {
        get
        {
            if (_audioUpdaterAdapter == null)
            {
                _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
            }
            
            return _audioUpdaterAdapter;
        }
    }
    
    private IConnectionAdapter ConnectionAdapter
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
        ConnectionAdapter.ConnectionStateChanged += ConnectionAdapterOnConnectionStateChanged;
    }

    private void ConnectionAdapterOnConnectionStateChanged(object sender, ConnectionEventArgs connectionEventArgs)
    {
        if (connectionEventArgs.ConnectionState == ConnectionState.Connected && !_isInit)
        {
            _checkForcebandFirmwareBehaviour.FirmwareVersionOk += CheckForcebandFirmwareBehaviourOnFirmwareVersionOk;
            _isInit = true;
        }
    }

    private void CheckForcebandFirmwareBehaviourOnFirmwareVersionOk(object sender, System.EventArgs eventArgs)
    {
        AudioUpdaterAdapter.RequestAudioInfo();
    }

    private void OnDestroy()
    {
        if (_checkForcebandFirmwareBehaviour != null)
        {
            _checkForcebandFirmwareBehaviour.FirmwareVersionOk -= CheckForcebandFirmwareBehaviourOnFirmwareVersionOk;
        }

        // Checks the backing field rather than the property, so destroying the object never
        // triggers a singleton lookup just to unsubscribe.
        if (_connectionAdapter != null)
        {
            _connectionAdapter.ConnectionStateChanged -= ConnectionAdapterOnConnectionStateChanged;
        }
    }
}
