/*
 * Supplies a RememberedCurrentForceBandActiveCondition with the default resolution code. It is
 * built from the name preference manager and connection adapter taken from their static Instance
 * properties.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using UnityEngine;

namespace MyForceBand
{
	public class RememberedCurrentForceBandActiveConditionBehaviour : AbstractActiveConditionBehaviour
	{
    private IForceBandNamePrefManager _namePrefManager;

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        // Each reference is cached after its first non-null lookup, and a null Instance is looked
        // up again on the next access.
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    private IConnectionAdapter _connectionAdapter;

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

    protected override IActiveCondition GetCondition()
    {
      return new RememberedCurrentForceBandActiveCondition(NamePrefManager, ConnectionAdapter);
    }
  }
}
