/*
 * Hands the condition base class a ForceBandNameSavedPassiveCondition built with the name
 * preference manager's Instance.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace MyForceBand
{
  public class ForceBandNameSavedPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<ForceBandNameSavedPassiveCondition>
  {
    private IForceBandNamePrefManager _namePrefManager;

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        // Caches the manager after the first non-null lookup; a null Instance is looked up again
        // on the next access.
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    protected override ICondition GetCondition()
    {

      return new ForceBandNameSavedPassiveCondition(NamePrefManager);
    }
  }
}
