/*
 * Passive condition that remembers whether the most recently discovered toy has the saved band
 * name. IsMet returns that stored flag.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using UnityEngine;

namespace MyForceBand
{
	public class LatestToyDetectedIsMyForceBandPassiveCondition : AbstractCondition
	{
    private IConnectionAdapter _connectionAdapter;
    private IForceBandNamePrefManager _namePrefManager;
    /// <summary>
    /// Stays false until the first ToyDiscovered event, and each event overwrites it, so only the
    /// latest discovery counts.
    /// </summary>
    private bool _latestToyIsForceBand;

    public LatestToyDetectedIsMyForceBandPassiveCondition(IConnectionAdapter connectionAdapter, IForceBandNamePrefManager namePrefManager)
    {
      _connectionAdapter = connectionAdapter;
      _connectionAdapter.ToyDiscovered += ConnectionAdapter_ToyDiscovered;
      _namePrefManager = namePrefManager;
    }

    public override bool IsMet
    {
      get
      {
        Debug.Log("LatestToyDetectedIsMyForceBandPassiveCondition + Checking is met: " + _latestToyIsForceBand);
        return _latestToyIsForceBand;
      }
    }

    private void ConnectionAdapter_ToyDiscovered(object sender, ToyDiscoveredEventArgs e)
    {
      // Compares against the saved name at discovery time, so renaming the band later leaves the
      // flag unchanged until another toy is discovered.
      _latestToyIsForceBand = e.ToyName == _namePrefManager.MyForceBandName;
    }

    protected override void CleanupConditions()
    {
      if (_connectionAdapter != null)
      {
        _connectionAdapter.ToyDiscovered -= ConnectionAdapter_ToyDiscovered;
      }
    }
  }
}
