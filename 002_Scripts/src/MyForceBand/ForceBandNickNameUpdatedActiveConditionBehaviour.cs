/*
 * Builds a ForceBandNickNameUpdatedActiveCondition with the default resolution code from the name
 * preference manager's static Instance. The Instance is read afresh on every GetCondition call
 * rather than cached.
 */
using ConditionsV2;
using Settings;

namespace MyForceBand
{
  public class ForceBandNickNameUpdatedActiveConditionBehaviour : AbstractActiveConditionBehaviour<ForceBandNickNameUpdatedActiveCondition>
  {
    private IForceBandNamePrefManager NamePrefManager
    {
      get { return MyForceBandNamePrefManagerBehaviour.Instance; }
    }

    protected override IActiveCondition GetCondition()
    {
      return new ForceBandNickNameUpdatedActiveCondition(NamePrefManager);
    }
  }
}
