/*
 * Active condition that calls Evaluate every time the name preference manager raises
 * ForceBandNameUpdated, whatever the new name is.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace MyForceBand
{
  public class ForceBandNameUpdatedActiveCondition : AbstractActiveCondition
  {
    private IForceBandNamePrefManager _namePrefManager;

    /// <summary>
    /// The optional resolution code goes to the base class; subscribing happens here, so a null
    /// manager throws during construction.
    /// </summary>
    public ForceBandNameUpdatedActiveCondition(IForceBandNamePrefManager namePrefManager, int resolutionCode = 0) : base(resolutionCode)
    {
      _namePrefManager = namePrefManager;
      _namePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
    }

    private void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
    {
      Evaluate();
    }

    protected override void CleanupConditions()
    {
      if (_namePrefManager != null)
      {
        _namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
      }
    }
  }
}
