/*
 * Creates a ForceBandNameUpdatedActiveCondition with the default resolution code. It uses the name
 * preference manager from its static Instance, cached after the first non-null lookup.
 */
using ConditionsV2;
using Settings;

namespace MyForceBand
{
	public class ForceBandNameUpdatedActiveConditionBehaviour : AbstractActiveConditionBehaviour
	{
    private IForceBandNamePrefManager _namePrefManager;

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
    protected override IActiveCondition GetCondition()
    {
      return new ForceBandNameUpdatedActiveCondition(NamePrefManager);
    }
  }
}
