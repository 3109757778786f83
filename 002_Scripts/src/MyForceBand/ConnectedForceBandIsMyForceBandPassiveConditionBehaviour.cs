/*
 * Gives the condition base class a ConnectedForceBandIsMyForceBandPassiveCondition built from the
 * static Instance of the connection adapter and of the name preference manager.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;

namespace MyForceBand
{
  public class ConnectedForceBandIsMyForceBandPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
  {
    private IConnectionAdapter ConnectionAdapter
    {
      // Not cached, so each GetCondition call reads the current Instance.
      get { return AbstractConnectionAdapterBehaviour.Instance; }
    }

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        return MyForceBandNamePrefManagerBehaviour.Instance;
      }
    }

    protected override ICondition GetCondition()
    {
      return new ConnectedForceBandIsMyForceBandPassiveCondition(ConnectionAdapter, NamePrefManager);
    }
  }

}
