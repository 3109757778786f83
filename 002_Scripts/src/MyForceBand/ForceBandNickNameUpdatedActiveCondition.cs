/*
 * Active condition that logs the new nickname and calls Evaluate whenever the name preference
 * manager raises ForceBandNickNameUpdated.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace MyForceBand
{
  public class ForceBandNickNameUpdatedActiveCondition : AbstractActiveCondition
  {
    private IForceBandNamePrefManager _namePrefManager;

    public ForceBandNickNameUpdatedActiveCondition(IForceBandNamePrefManager namePrefManager, int resolutionCode = 0) : base(resolutionCode)
    {
      _namePrefManager = namePrefManager;
      // The handler stays attached until CleanupConditions removes it, so an uncleaned condition
      // keeps receiving nickname events.
      _namePrefManager.ForceBandNickNameUpdated += NamePrefManager_ForceBandNickNameUpdated;
    }

    private void NamePrefManager_ForceBandNickNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
    {
      // Nickname events reuse ForceBandNameUpdatedEventArgs, so the new nickname arrives in
      // e.Name.
      Debug.Log("ForceBandNickNameUpdatedActiveCondition + Nickname updated: " + e.Name);
      Evaluate();
    }

    protected override void CleanupConditions()
    {
      if (_namePrefManager != null)
      {
        _namePrefManager.ForceBandNickNameUpdated -= NamePrefManager_ForceBandNickNameUpdated;
      }
    }
  }
}
