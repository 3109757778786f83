/*
 * Passive condition that is met when a band name is saved, the adapter reports Connected, and the
 * connected toy's name equals the saved name.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using Sytavan;
using UnityEngine;

namespace MyForceBand
{
  public class IsMyForceBandPassiveCondition : AbstractCondition
  {
    private readonly IForceBandNamePrefManager _namePrefManager;
    private readonly IConnectionAdapter _connectionAdapter;

    public IsMyForceBandPassiveCondition(IForceBandNamePrefManager namePrefManager, IConnectionAdapter connectionAdapter)
    {
      _namePrefManager = namePrefManager;
      _connectionAdapter = connectionAdapter;
    }

    public override bool IsMet
    {
      get
      {
        // HasName and the Connected state are checked first, so ForceBandToy is read only while
        // connected and nothing is compared when no name is saved.
        if (_namePrefManager.HasName && _connectionAdapter.ConnectionState == ConnectionState.Connected)
        {
          return _namePrefManager.MyForceBandName == _connectionAdapter.ForceBandToy.Name;
        }

        return false;
      }
    }

    protected override void CleanupConditions() { }
  }
}
