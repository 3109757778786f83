/*
 * Passive condition that is met exactly when the name preference manager's HasName is true.
 */
using ConditionsV2;
using UnityEngine;

namespace MyForceBand
{
  public class ForceBandNameSavedPassiveCondition : AbstractCondition
  {
    private Settings.IForceBandNamePrefManager _namePrefManager;

    public ForceBandNameSavedPassiveCondition(Settings.IForceBandNamePrefManager namePrefManager)
    {
      _namePrefManager = namePrefManager;
    }
    public override bool IsMet
    {
      get
      {
        // Logs on every IsMet query, so each check adds one log line.
        Debug.Log("ForceBandNameSavedPassiveCondition + IsMet + HasName: " + _namePrefManager.HasName);
        return _namePrefManager.HasName;
      }
    }

    protected override void CleanupConditions() { }
  }
}
