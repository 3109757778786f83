/*
 * Passive condition that is met only when the adapter holds a ForceBandToy whose Name equals the
 * stored MyForceBandName. The comparison is made afresh on each IsMet query.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using UnityEngine;

namespace MyForceBand
{
  public class ConnectedForceBandIsMyForceBandPassiveCondition : AbstractCondition
  {
    private IConnectionAdapter _connectionAdapter;
    private IForceBandNamePrefManager _namePrefManager;

    public ConnectedForceBandIsMyForceBandPassiveCondition(IConnectionAdapter connectionAdapter, IForceBandNamePrefManager namePrefManager)
    {
      _connectionAdapter = connectionAdapter;
      _namePrefManager = namePrefManager;
    }

    public override bool IsMet
    {
      get
      {
        // With no toy present the result is false and no name comparison is attempted.
        if (_connectionAdapter.ForceBandToy != null)
        {
          return _connectionAdapter.ForceBandToy.Name == _namePrefManager.MyForceBandName;
        }

        return false;
      }
    }

    protected override void CleanupConditions() { }
  }
}
