/*
 * Saves the connected toy's name as the band name each time the required monitor reports. It uses
 * the connection adapter and name preference manager found through their static Instance
 * properties.
 */
using Attributes;
using EasyBluetooth;
using ModulePresentationV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using Sytavan;
using UnityEngine;

namespace MyForceBand
{
  public class RememberForceBandOnMonitorReportedBehaviour : MonoBehaviour
  {
    [SerializeField, Require] private AbstractMonitorBehaviour _monitor;
    private IForceBandNamePrefManager _namePrefManager;
    private IConnectionAdapter _connectionAdapter;

    /// <summary>
    /// Both references are resolved on first use and cached once non-null, so they need not exist
    /// when Awake runs.
    /// </summary>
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

    private void Awake()
    {
      _monitor.Reported += Monitor_Reported;
    }

    private void Monitor_Reported(object sender, System.EventArgs e)
    {
      // With no toy in the adapter the report is ignored and the saved name stays unchanged.
      if (ConnectionAdapter.ForceBandToy != null)
      {
        NamePrefManager.MyForceBandName = ConnectionAdapter.ForceBandToy.Name;
      }
    }

    private void OnDestroy()
    {
      if (_monitor != null)
      {
        _monitor.Reported -= Monitor_Reported;
      }
    }
  }
}
