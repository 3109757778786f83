/*
 * Builds a LatestToyDetectedIsMyForceBandPassiveCondition from the connection adapter and the name
 * preference manager, each found through its static Instance and cached.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;

namespace MyForceBand
{
	public class LatestToyDetectedIsMyForceBandPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
	{
    private IConnectionAdapter _connectionAdapter;
    private IForceBandNamePrefManager _namePrefManager;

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

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        // A null manager causes no error until a toy is discovered, because the condition only
        // stores it.
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    protected override ICondition GetCondition()
    {
      // The adapter must exist here, because the condition's constructor subscribes to its
      // ToyDiscovered event and a null adapter throws.
      return new LatestToyDetectedIsMyForceBandPassiveCondition(ConnectionAdapter, NamePrefManager);
    }
  }
}
