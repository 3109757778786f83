/*
 * Monitor that reports whenever the connection adapter changes to Connected while the connected
 * toy's name equals the saved band name. It subscribes in Awake through the lazily cached adapter
 * and unsubscribes in OnDestroy.
 */
using ModulePresentationV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using System;
using UnityEngine;

namespace MyForceBand
{
  public class MyForceBandConnectedReporterBehaviour : AbstractMonitorBehaviour
  {
    private IConnectionAdapter _connectionAdapter;
    private IForceBandNamePrefManager _namePrefManager;

    private IConnectionAdapter ConnectionAdapter
    {
      get
      {
        if (_connectionAdapter == null)
        {
          _connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
        }

        return _connectionAdapter;
      }
    }

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    private void Awake()
    {
      ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
    }

    private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
    {
      if (ConnectedToMyForceBand(e))
      {
        OnReported(EventArgs.Empty);
      }
    }

    private bool ConnectedToMyForceBand(ConnectionEventArgs e)
    {
      // The state and HasName are checked before ForceBandToy is read, so a change to any other
      // state never touches the toy. A Connected change for a toy whose name differs from the
      // saved one reports nothing.
      return e.ConnectionState == ConnectionState.Connected && NamePrefManager.HasName && ConnectionAdapter.ForceBandToy.Name == NamePrefManager.MyForceBandName;
    }

    private void OnDestroy()
    {
      // Uses the field rather than the property, so destruction never triggers a fresh Instance
      // lookup.
      if (_connectionAdapter != null)
      {
        _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
      }
    }
  }
}
